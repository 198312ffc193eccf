/*
 * One project code and name, scoped by company, organisation and stronghold; Create sets only its
 * key.
 */
namespace Right.Domain.Entity.RightManage
{
    /// <summary>
    /// 项目
    /// </summary>
    public class Base_ProjectEntity : EntityBase
    {
        public string F_ProjectCode { get; set; }
        public string F_ProjectName { get; set; }
        public string F_CompanyId { get; set; }
        public string F_OrganizationId { get; set; }
        public string F_StrongHoldId { get; set; }
    }
}
