/*
 * One function point, placed under a project and a module (F_ModelId) and scoped by company,
 * organisation and stronghold. Create fills F_CreatorUserId when an operator is current, and
 * F_CreatorTime always.
 */
using System;

namespace Right.Domain.Entity.RightManage
{
    /// <summary>
    /// 功能点
    /// </summary>
    public class Base_FunctionNOEntity : EntityBase
    {
        public string F_FunctionCode { get; set; }
        public string F_FunctionName { get; set; }
        public string F_ProjectId { get; set; }
        public string F_ModelId { get; set; }
        public string F_Type { get; set; }
        public int? F_Status { get; set; }
        public string F_CompanyId { get; set; }
        public string F_OrganizationId { get; set; }
        public string F_StrongHoldId { get; set; }
        public string F_CreatorUserId { get; set; }
        public DateTime? F_CreatorTime { get; set; }
    }
}
