/*
 * One module in a tree linked by F_ParentId, with a sort code, scoped by project, company,
 * organisation and stronghold, plus two nullable integers F_FunctionNoFrom and F_FunctionNoTo.
 */
namespace Right.Domain.Entity.RightManage
{
    /// <summary>
    /// 模块
    /// </summary>
    public class Base_ModelEntity : EntityBase
    {
        public string F_ModelCode { get; set; }
        public string F_ModelName { get; set; }
        public string F_ParentId { get; set; }
        public int? F_SortCode { get; set; }
        public string F_ProjectId { get; set; }
        public string F_CompanyId { get; set; }
        public string F_OrganizationId { get; set; }
        public string F_StrongHoldId { get; set; }
        public int? F_FunctionNoFrom { get; set; }
        public int? F_FunctionNoTo { get; set; }
    }
}
