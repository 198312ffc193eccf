/*
 * Row of the V_UserLogin view: the account, the stored password and the company number, keyed on
 * F_Id.
 */
namespace Right.Domain.Entity.RightManage
{
    /// <summary>
    /// 视图：用户及其公司编号
    /// </summary>
    public class V_UserLoginEntity
    {
        public string F_Id { get; set; }
        public string F_UserId { get; set; }
        public string F_PassWord { get; set; }
        public string F_ORGANIZATIONNO { get; set; }
    }
}
