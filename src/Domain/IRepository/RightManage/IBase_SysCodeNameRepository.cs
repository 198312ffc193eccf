/*
 * Repository contract for dictionary entries, with nothing beyond IRepositoryBase.
 */
using Right.Data;
using Right.Domain.Entity.SystemOrganize;

namespace Right.Domain.IRepository.RightManage
{
    public interface IBase_SysCodeNameRepository : IRepositoryBase<Base_SysCodeNameEntity>
    {
    }
}
