/*
 * Repository contract for user logon rows, with nothing beyond IRepositoryBase.
 */
using Right.Data;
using Right.Domain.Entity.SystemManage;

namespace Right.Domain.IRepository.SystemManage
{
    public interface IUserLogOnRepository : IRepositoryBase<UserLogOnEntity>
    {
    }
}
