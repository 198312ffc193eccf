/*
 * Flattens one company and the stronghold and organisation above it into id, code and name
 * triples, so that one object carries the whole chain for display.
 */
namespace Right.Domain.ViewModel
{
    /// <summary>
    /// 公司及其所属据点、组织
    /// </summary>
    public class CompanyModel
    {
        public string F_CompanyId { get; set; }
        public string CompanyCode { get; set; }
        public string CompanyName { get; set; }
        public string F_StrongHoldId { get; set; }
        public string StrongHoldCode { get; set; }
        public string StrongHoldName { get; set; }
        public string F_OrganizationId { get; set; }
        public string OrganizationCode { get; set; }
        public string OrganizationName { get; set; }
    }
}
