/*
 * User repository built on the generic EF base, adding CheckLogin.
 */
using Right.Data;
using Right.Domain.Entity.RightManage;
using Right.Domain.IRepository.RightManage;

namespace Right.Repository.RightManage
{
    public class Base_UserRepository : RepositoryBase<Base_UserEntity>, IBase_UserRepository
    {
        public Base_UserEntity CheckLogin(string userCode)
        {
            // Returns the first untracked match on the account, or null; the order is undefined if
            // accounts repeat.
            return FindEntity(t => t.F_UserId == userCode);
        }
    }
}
