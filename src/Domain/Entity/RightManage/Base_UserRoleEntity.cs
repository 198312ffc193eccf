namespace Right.Domain.Entity.RightManage
{
    /// <summary>
    /// 用户角色（F_UId 用户，F_RId 角色）
    /// </summary>
    public class Base_UserRoleEntity : EntityBase
    {
        public string F_UId { get; set; }
        public string F_RId { get; set; }
    }
}
