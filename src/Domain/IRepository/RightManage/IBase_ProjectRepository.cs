/*
 * Repository contract for project rows, with nothing beyond IRepositoryBase.
 */
using Right.Data;
using Right.Domain.Entity.RightManage;

namespace Right.Domain.IRepository.RightManage
{
    public interface IBase_ProjectRepository : IRepositoryBase<Base_ProjectEntity>
    {
    }
}
