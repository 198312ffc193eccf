/*
 * Repository contract for the user login view, adding no members.
 */
using Right.Data;
using Right.Domain.Entity.RightManage;

namespace Right.Domain.IRepository.RightManage
{
    public interface IV_UserLoginRepository : IRepositoryBase<V_UserLoginEntity>
    {
    }
}
