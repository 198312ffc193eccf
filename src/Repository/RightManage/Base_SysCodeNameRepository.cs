/*
 * Binds the generic EF repository to dictionary entries to satisfy IBase_SysCodeNameRepository.
 */
using Right.Data;
using Right.Domain.Entity.SystemOrganize;
using Right.Domain.IRepository.RightManage;

namespace Right.Repository.RightManage
{
    public class Base_SysCodeNameRepository : RepositoryBase<Base_SysCodeNameEntity>, IBase_SysCodeNameRepository
    {
    }
}
