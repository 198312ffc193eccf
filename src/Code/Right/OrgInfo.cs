/*
 * Groups the organisation, stronghold and company ids that one record sits under.
 */
namespace Right.Code.Right
{
    /// <summary>
    /// 一个机构所属的组织、据点和公司
    /// </summary>
    public class OrgInfo
    {
        public string F_OrganizationId { get; set; }
        public string F_StrongHoldId { get; set; }
        public string F_CompanyId { get; set; }
    }
}
