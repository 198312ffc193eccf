/*
 * Binds the generic EF repository to organisation rows to satisfy IBASE_ORGANIZATIONRepository.
 */
using Right.Data;
using Right.Domain.Entity.RightManage;
using Right.Domain.IRepository.RightManage;

namespace Right.Repository.RightManage
{
    public class BASE_ORGANIZATIONRepository : RepositoryBase<BASE_ORGANIZATIONEntity>, IBASE_ORGANIZATIONRepository
    {
    }
}
