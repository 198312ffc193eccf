/*
 * Application-layer service for user accounts that filters, saves, deletes and authenticates users
 * through the user repository and keeps a separate login record per user. The user row and the
 * login record share the same F_Id. The user row's F_PassWord is always overwritten with a mask
 * before it is written. The real salted hash lives only in the login record, with a per-user
 * secret key. SubmitForm and RevisePassword create that record, and CheckLogin later reads it to
 * verify a password and update visit statistics.
 */
using Right.Application.App_GlobalResources;
using Right.Code;
using Right.Domain.Entity.RightManage;
using Right.Domain.Entity.SystemManage;
using Right.Domain.IRepository.RightManage;
using Right.Repository.RightManage;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;

namespace Right.Application.RightManage
{
    /// <summary>
    /// Each instance creates its own repositories and helper apps in field initializers, so no
    /// state is shared between instances.
    /// </summary>
    public   class Base_UserApp
    {
        /// <summary>
        /// 服务对象
        /// </summary>
        private IBase_UserRepository service = new Base_UserRepository();
        /// <summary>
        /// 组织机构
        /// </summary>
        private BASE_ORGANIZATIONApp orgApp = new BASE_ORGANIZATIONApp();
        /// <summary>
        /// 用户登录密码
        /// </summary>
        private Application.SystemManage.UserLogOnApp userLogOnApp = new Application.SystemManage.UserLogOnApp();

        /// <summary>
        /// 角色用户关系表
        /// </summary>
        IBase_UserRoleRepository urservice = new Base_UserRoleRepository();
        /// <summary>
        /// 获取数据列表
        /// </summary>
        public List<Base_UserEntity> GetList(string itemId = "", string keyword = "", string roleid = "")
        {
            var expression = ExtLinq.True<Base_UserEntity>();
            if (!string.IsNullOrEmpty(keyword))
            {
                // A keyword is matched against F_UserId and then, through Or, against F_UserName.
                expression = expression.And(t => t.F_UserId.Contains(keyword));
                expression = expression.Or(t => t.F_UserName.Contains(keyword));
            }
            if (!string.IsNullOrEmpty(itemId))
            {
                // Filters on the department; GetListByCompany is identical except that it filters
                // on F_CompanyId instead.
                expression = expression.And(t => t.F_DepartmentId == itemId);
            }
            if (!string.IsNullOrEmpty(roleid))
            {
                //获取该角色下的所有用户id
                Expression<Func<Base_UserRoleEntity, bool>> x = ExtLinq.True<Base_UserRoleEntity>(); x = x.And(t => t.F_RId == roleid);
                // The role's user ids are loaded into memory first, so the Contains below can
                // compare each user's F_Id against that list; an unknown role gives an empty list
                // and so no users.
                List<string> userlist = urservice.IQueryable(x).OrderBy(t => t.F_RId).Select(t => t.F_UId).ToList();
                //表达式判断  
                expression = expression.And(t => t.F_Id != null && userlist.Contains(t.F_Id));
            }
            // Results are ordered by F_SortCode for display.
            return service.IQueryable(expression).OrderBy(t => t.F_SortCode).ToList();
        }

        /// <summary>
        /// 获取数据列表
        /// </summary>
        public List<Base_UserEntity> GetListByCompany(string itemId = "", string keyword = "", string roleid = "")
        {
            var expression = ExtLinq.True<Base_UserEntity>();
            if (!string.IsNullOrEmpty(keyword))
            {
                expression = expression.And(t => t.F_UserId.Contains(keyword));
                expression = expression.Or(t => t.F_UserName.Contains(keyword));
            }
            if (!string.IsNullOrEmpty(itemId))
            {
                expression = expression.And(t => t.F_CompanyId == itemId);
            }
            if (!string.IsNullOrEmpty(roleid))
            {
                //获取该角色下的所有用户id
                Expression<Func<Base_UserRoleEntity, bool>> x = ExtLinq.True<Base_UserRoleEntity>(); x = x.And(t => t.F_RId == roleid);
                List<string> userlist = urservice.IQueryable(x).OrderBy(t => t.F_RId).Select(t => t.F_UId).ToList();
                //表达式判断  
                expression = expression.And(t => t.F_Id != null && userlist.Contains(t.F_Id));
            }
            return service.IQueryable(expression).OrderBy(t => t.F_SortCode).ToList();
        }


        /// <summary>
        /// 获取数据列表
        /// </summary>
        public List<Base_UserEntity> GetList()
        {
            // Returns every user without filtering or ordering.
            return service.IQueryable().ToList();
        }

        /// <summary>
        /// 获取指定ID的数据
        /// </summary>
        public Base_UserEntity GetForm(string keyValue)
        {
            return service.FindEntity(keyValue);
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        public void DeleteForm(string keyValue)
        {
            // Only the record whose F_Id is keyValue and whose F_UserId is exactly "admin"
            // (case-sensitive) blocks deletion; every other id is deleted.
            if (service.IQueryable().Where(t => t.F_UserId.Equals("admin") && t.F_Id.Equals(keyValue)).Count() > 0)
            {
                throw new Exception(Lang.BaseUser_ShanChuShiBai);
            }
            service.Delete(t => t.F_Id == keyValue);
        }

        /// <summary>
        /// 保存表单（新增、修改）
        /// </summary>
        public void SubmitForm(Base_UserEntity itemsEntity, string keyValue, string F_Id)
        {
            // keyValue is the organization node id, not the user id; its organization, stronghold
            // and company ids are copied onto the user in both branches.
            var orginfo = orgApp.GetOrgInfo(keyValue);
            // A non-empty F_Id means an edit of an existing user; an empty one means a new user.
            if (!string.IsNullOrEmpty(F_Id))
            {
                itemsEntity.Modify(F_Id);
                itemsEntity.F_OrganizationId = orginfo.F_OrganizationId;
                itemsEntity.F_StrongHoldId = orginfo.F_StrongHoldId;
                itemsEntity.F_CompanyId = orginfo.F_CompanyId;
                // Masks the password on edit as well, so editing a user never changes the stored
                // login hash; passwords change only through RevisePassword.
                itemsEntity.F_PassWord = "******";
                service.Update(itemsEntity);
            }
            else
            {
                // New accounts may not use the id "admin" in any letter case, e.g. "Admin" is
                // refused too.
                if (itemsEntity.F_UserId.ToLower().Equals("admin"))
                {
                    throw new Exception(Lang.Base_bkyxjadminzh);
                }
                itemsEntity.Create();
                itemsEntity.F_OrganizationId = orginfo.F_OrganizationId;
                itemsEntity.F_StrongHoldId = orginfo.F_StrongHoldId;
                itemsEntity.F_CompanyId = orginfo.F_CompanyId;
                // The plain password is kept aside before masking so it can be hashed into the
                // login record below.
                string userPassword = itemsEntity.F_PassWord;
                itemsEntity.F_PassWord = "******";
                service.Insert(itemsEntity);
                //为用户添加密码信息
                using (var db = new Right.Data.RepositoryBase().BeginTrans())
                {
                    UserLogOnEntity userLogOnEntity = new UserLogOnEntity();
                    userLogOnEntity.F_Id = itemsEntity.F_Id;
                    // The login record is keyed by the user's F_Id, which is the value CheckLogin
                    // and RevisePassword look it up by.
                    userLogOnEntity.F_UserId = itemsEntity.F_Id;
                    userLogOnEntity.F_Question = itemsEntity.F_UserId;
                    userLogOnEntity.F_AnswerQuestion = itemsEntity.F_UserName;
                    userLogOnEntity.F_UserPassword = userPassword;
                    // A fresh 16-character lowercase secret key is made per user from a generated
                    // number.
                    userLogOnEntity.F_UserSecretkey = Code.Md5.md5(Code.Common.CreateNo(), 16).ToLower();
                    // Stored value = md5_32(DES(md5_32(password) lowercased, secret key)
                    // lowercased), all lowercase; CheckLogin rebuilds the outer two steps to
                    // compare.
                    userLogOnEntity.F_UserPassword = Code.Md5.md5(Code.DESEncrypt.Encrypt(Code.Md5.md5(userLogOnEntity.F_UserPassword, 32).ToLower(), userLogOnEntity.F_UserSecretkey).ToLower(), 32).ToLower();
                    db.Insert(userLogOnEntity);
                    db.Commit();
                }
            }
        }
        public void UpdateForm(Base_UserEntity userEntity)
        {
            service.Update(userEntity);
        }
        /// <summary>
        /// 验证用户编号是否有重复
        /// </summary>
        public bool CheckExistsOrgNo(string userNo)
        {
            // Returns true only when a user with this id exists, compared case-insensitively, and
            // has an F_Id longer than one character.
            bool falg = false;
            Base_UserEntity userentity = service.FindEntity(x => x.F_UserId.ToLower().Equals(userNo.ToLower()));
            if (userentity != null)
            {
                if (userentity.F_Id.Length > 1)
                {
                    falg = true;
                }
            }
            return falg;
        }
        /// <summary>
        /// 修改用户登录密码
        /// </summary>
        /// <param name="userPassword">密码</param>
        /// <param name="keyValue">keyValue</param>
        public void RevisePassword(string userPassword, string keyValue)
        {
            // keyValue is the user's F_Id, which is also the login record's F_Id.
            UserLogOnEntity entity = userLogOnApp.GetForm(keyValue);
            if (entity != null && !string.IsNullOrEmpty(entity.F_Id))
            {
                // An existing login record is updated by UserLogOnApp's own RevisePassword.
                userLogOnApp.RevisePassword(userPassword, keyValue);
            }
            else
            {
                //修改不到则插入
                Base_UserEntity userentity = service.FindEntity(x => x.F_Id.Equals(keyValue));
                // When there is no login record yet, one is built from the user row exactly as
                // SubmitForm does for a new user, so later logins work.
                UserLogOnEntity userLogOnEntity = new UserLogOnEntity();
                userLogOnEntity.F_Id = userentity.F_Id;
                userLogOnEntity.F_UserId = userentity.F_Id;
                userLogOnEntity.F_Question = userentity.F_UserId;
                userLogOnEntity.F_AnswerQuestion = userentity.F_UserName;
                userLogOnEntity.F_UserPassword = userPassword;
                userLogOnEntity.F_UserSecretkey = Code.Md5.md5(Code.Common.CreateNo(), 16).ToLower();
                // Same hashing chain as SubmitForm, with a newly generated secret key.
                userLogOnEntity.F_UserPassword = Code.Md5.md5(Code.DESEncrypt.Encrypt(Code.Md5.md5(userLogOnEntity.F_UserPassword, 32).ToLower(), userLogOnEntity.F_UserSecretkey).ToLower(), 32).ToLower();
                userLogOnApp.Insert(userLogOnEntity);
            }
        }
        /// <summary>
        /// 帐户登录
        /// </summary>
        public Base_UserEntity CheckLogin(string username, string password)
        {
            // Looks the user up by name first; a missing user, a disabled user and a wrong
            // password each throw a different localized message.
            Base_UserEntity userEntity = service.CheckLogin(username);
            if (userEntity != null)
            {
                // Only F_Status 0 may sign in; any other value is treated as a locked account.
                if (userEntity.F_Status == 0)
                {
                    UserLogOnEntity userLogOnEntity = userLogOnApp.GetForm(userEntity.F_Id);
                    // Unlike the save paths, no inner md5 is applied here, so the caller must pass
                    // the password already as lowercase 32-character md5 hex for this to match the
                    // stored hash.
                    string dbPassword = Code.Md5.md5(Code.DESEncrypt.Encrypt(password.ToLower(), userLogOnEntity.F_UserSecretkey).ToLower(), 32).ToLower();
                    if (dbPassword == userLogOnEntity.F_UserPassword)
                    {
                        DateTime lastVisitTime = DateTime.Now;
                        // Increments the login count, e.g. a stored count of 4 becomes 5.
                        int LogOnCount = (userLogOnEntity.F_LogOnCount).ToInt() + 1;
                        if (userLogOnEntity.F_LastVisitTime != null)
                        {
                            // The old last-visit time is shifted into F_PreviousVisitTime before
                            // being overwritten, so both the current and previous login times are
                            // kept.
                            userLogOnEntity.F_PreviousVisitTime = userLogOnEntity.F_LastVisitTime.ToDate();
                        }
                        userLogOnEntity.F_LastVisitTime = lastVisitTime;
                        userLogOnEntity.F_LogOnCount = LogOnCount;
                        // Statistics are saved only on a successful password match; failed
                        // attempts leave the login record unchanged.
                        userLogOnApp.UpdateForm(userLogOnEntity);
                        return userEntity;
                    }
                    else
                    {
                        throw new Exception(Lang.BaseUser_MiMabzqqcxsr);
                    }
                }
                else
                {
                    throw new Exception(Lang.BaseUser_ZhangHubxtsdqlxgly);
                }
            }
            else
            {
                throw new Exception(Lang.BaseUser_ZhangHubczqcxsr);
            }
        }
    }
}
