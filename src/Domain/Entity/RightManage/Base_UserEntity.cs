/*
 * One account row: CheckLogin matches F_UserId, while the generated F_Id is what the example
 * stores as the operator's UserId; the company, organisation, stronghold and department ids place
 * the user.
 */
namespace Right.Domain.Entity.RightManage
{
    /// <summary>
    /// 用户（F_UserId 为账号）
    /// </summary>
    public class Base_UserEntity : EntityBase
    {
        public string F_UserId { get; set; }
        public string F_UserName { get; set; }
        public string F_PassWord { get; set; }
        public int? F_Status { get; set; }
        public int? F_SortCode { get; set; }
        public string F_DepartmentId { get; set; }
        public string F_CompanyId { get; set; }
        public string F_OrganizationId { get; set; }
        public string F_StrongHoldId { get; set; }
    }
}
