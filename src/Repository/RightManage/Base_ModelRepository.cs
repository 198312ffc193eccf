/*
 * Binds the generic EF repository to module rows for IBase_ModelRepository.
 */
using Right.Data;
using Right.Domain.Entity.RightManage;
using Right.Domain.IRepository.RightManage;

namespace Right.Repository.RightManage
{
    public class Base_ModelRepository : RepositoryBase<Base_ModelEntity>, IBase_ModelRepository
    {
    }
}
