/*
 * Binds the generic EF repository to user-role links to satisfy IBase_UserRoleRepository.
 */
using Right.Data;
using Right.Domain.Entity.RightManage;
using Right.Domain.IRepository.RightManage;

namespace Right.Repository.RightManage
{
    public class Base_UserRoleRepository : RepositoryBase<Base_UserRoleEntity>, IBase_UserRoleRepository
    {
    }
}
