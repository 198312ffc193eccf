/*
 * Repository contract for function point rows, adding no members.
 */
using Right.Data;
using Right.Domain.Entity.RightManage;

namespace Right.Domain.IRepository.RightManage
{
    public interface IBase_FunctionNORepository : IRepositoryBase<Base_FunctionNOEntity>
    {
    }
}
