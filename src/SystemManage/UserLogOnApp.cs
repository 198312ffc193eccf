/*
 * Reads, inserts and updates user log-on records through one repository. Resetting a password
 * stores a fresh per-user secret key with a password hash derived from that key.
 */
using Right.Code;
using Right.Domain.Entity.SystemManage;
using Right.Domain.IRepository.SystemManage;
using Right.Repository.SystemManage;

namespace Right.Application.SystemManage
{
    /// <summary>
    /// 用户登录信息（密码、密钥、登录次数）
    /// </summary>
    public class UserLogOnApp
    {
        /// <summary>
        /// Created with the app instance and shared by every method, so each call goes through the
        /// same repository object.
        /// </summary>
        private IUserLogOnRepository service = new UserLogOnRepository();

        public UserLogOnEntity GetForm(string keyValue)
        {
            return service.FindEntity(keyValue);
        }

        public void Insert(UserLogOnEntity userLogOnEntity)
        {
            service.Insert(userLogOnEntity);
        }

        public void UpdateForm(UserLogOnEntity userLogOnEntity)
        {
            service.Update(userLogOnEntity);
        }

        /// <summary>
        /// 修改密码：生成新密钥，密码按新增用户时的方式加密保存
        /// </summary>
        /// <param name="userPassword">密码</param>
        /// <param name="keyValue">用户主键</param>
        public void RevisePassword(string userPassword, string keyValue)
        {
            // Only the id, key and password are set here; the entity is built fresh rather than
            // loaded before Update.
            UserLogOnEntity userLogOnEntity = new UserLogOnEntity();
            userLogOnEntity.F_Id = keyValue;
            userLogOnEntity.F_UserSecretkey = Md5.md5(Common.CreateNo(), 16).ToLower();
            // Hash chain: 32-length MD5 of the plain password, lowercased, DES-encrypted with the
            // new key, lowercased, then MD5 (32) again and lowercased. A later check must repeat
            // the same chain with the stored key.
            userLogOnEntity.F_UserPassword = Md5.md5(DESEncrypt.Encrypt(Md5.md5(userPassword, 32).ToLower(), userLogOnEntity.F_UserSecretkey).ToLower(), 32).ToLower();
            service.Update(userLogOnEntity);
        }
    }
}
