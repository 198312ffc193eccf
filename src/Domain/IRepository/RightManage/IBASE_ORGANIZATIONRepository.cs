/*
 * Repository contract for organisation rows, with nothing beyond IRepositoryBase.
 */
using Right.Data;
using Right.Domain.Entity.RightManage;

namespace Right.Domain.IRepository.RightManage
{
    public interface IBASE_ORGANIZATIONRepository : IRepositoryBase<BASE_ORGANIZATIONEntity>
    {
    }
}
