/*
 * Row of the V_SysCodeInfo view, with the same dictionary columns as Base_SysCodeNameEntity, keyed
 * on its own F_Id.
 */
namespace Right.Domain.Entity.RightManage
{
    /// <summary>
    /// 视图：系统字典
    /// </summary>
    public class V_SysCodeInfoEntity
    {
        public string F_Id { get; set; }
        public string F_SysGroupCode { get; set; }
        public string F_SysCode { get; set; }
        public string F_SysName { get; set; }
        public string F_LuanguageId { get; set; }
        public int? F_SortCode { get; set; }
    }
}
