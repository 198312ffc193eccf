/*
 * Link row pairing a role id with a function id, in table Base_RoleFunctionNO.
 */
namespace Right.Domain.Entity.RightManage
{
    /// <summary>
    /// 角色功能点
    /// </summary>
    public class Base_RoleFunctionNOEntity : EntityBase
    {
        public string F_RoleId { get; set; }
        public string F_FunctionId { get; set; }
    }
}
