/*
 * One menu or button row in a tree linked by F_ParentId and F_Layers, tied to a function code and
 * scoped by project, company, organisation and stronghold. Create fills F_CreatorUserId while an
 * operator is current and always fills F_CreatorTime.
 */
using System;

namespace Right.Domain.Entity.RightManage
{
    /// <summary>
    /// 菜单和按钮
    /// </summary>
    public class Base_FunctionDetailsEntity : EntityBase
    {
        public string F_Code { get; set; }
        public string F_Name { get; set; }
        public string F_Type { get; set; }
        public int? F_Layers { get; set; }
        public int? F_Status { get; set; }
        public int? F_SortCode { get; set; }
        public string F_ParentId { get; set; }
        public string F_FunctionCode { get; set; }
        public string F_FunctionId { get; set; }
        public string F_Data { get; set; }
        public string F_ProjectId { get; set; }
        public string F_CompanyId { get; set; }
        public string F_OrganizationId { get; set; }
        public string F_StrongHoldId { get; set; }
        public string F_CreatorUserId { get; set; }
        public DateTime? F_CreatorTime { get; set; }
    }
}
