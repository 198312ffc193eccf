/*
 * Repository contract for role rows, with nothing beyond IRepositoryBase.
 */
using Right.Data;
using Right.Domain.Entity.RightManage;

namespace Right.Domain.IRepository.RightManage
{
    public interface IBase_RolePepository : IRepositoryBase<Base_RoleEntity>
    {
    }
}
