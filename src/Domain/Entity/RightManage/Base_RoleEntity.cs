/*
 * One role per company, with code, name and nullable status; maps to table Base_Role.
 */
namespace Right.Domain.Entity.RightManage
{
    /// <summary>
    /// 角色
    /// </summary>
    public class Base_RoleEntity : EntityBase
    {
        public string F_RoleCode { get; set; }
        public string F_RoleName { get; set; }
        public string F_CompanyId { get; set; }
        public int? F_Status { get; set; }
    }
}
