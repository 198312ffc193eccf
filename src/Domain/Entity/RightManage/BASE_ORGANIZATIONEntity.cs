/*
 * One node of the organisation tree; F_ParentId holds the parent's F_Id, and the example gives a
 * top node "0".
 */
namespace Right.Domain.Entity.RightManage
{
    /// <summary>
    /// 组织机构（F_Layers 1 组织、2 据点、3 公司）
    /// </summary>
    public class BASE_ORGANIZATIONEntity : EntityBase
    {
        public string F_ORGANIZATIONNO { get; set; }
        public string F_ORGANIZATIONNAME { get; set; }
        public string F_ParentId { get; set; }
        public int? F_SortCode { get; set; }
        public int? F_Layers { get; set; }
    }
}
