/*
 * Repository contract for the dictionary view, with nothing beyond IRepositoryBase.
 */
using Right.Data;
using Right.Domain.Entity.RightManage;

namespace Right.Domain.IRepository.RightManage
{
    public interface IV_SysCodeInfoRepository : IRepositoryBase<V_SysCodeInfoEntity>
    {
    }
}
