/*
 * Binds the generic EF repository to the dictionary view for IV_SysCodeInfoRepository.
 */
using Right.Data;
using Right.Domain.Entity.RightManage;
using Right.Domain.IRepository.RightManage;

namespace Right.Repository.RightManage
{
    public class V_SysCodeInfoRepository : RepositoryBase<V_SysCodeInfoEntity>, IV_SysCodeInfoRepository
    {
    }
}
