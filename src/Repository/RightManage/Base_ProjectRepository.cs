/*
 * Binds the generic EF repository to project rows to satisfy IBase_ProjectRepository.
 */
using Right.Data;
using Right.Domain.Entity.RightManage;
using Right.Domain.IRepository.RightManage;

namespace Right.Repository.RightManage
{
    public class Base_ProjectRepository : RepositoryBase<Base_ProjectEntity>, IBase_ProjectRepository
    {
    }
}
