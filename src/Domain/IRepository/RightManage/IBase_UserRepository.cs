/*
 * Adds CheckLogin to the user contract; it looks up by account alone, without any password.
 */
using Right.Data;
using Right.Domain.Entity.RightManage;

namespace Right.Domain.IRepository.RightManage
{
    public interface IBase_UserRepository : IRepositoryBase<Base_UserEntity>
    {
        /// <summary>
        /// 按账号取用户，没有则返回 null
        /// </summary>
        Base_UserEntity CheckLogin(string userCode);
    }
}
