/*
 * Row of the V_FucPointSelect view; it is not an EntityBase, so it declares its own F_Id, which
 * the context still uses as its key.
 */
namespace Right.Domain.Entity.RightManage
{
    /// <summary>
    /// 视图：功能点选择
    /// </summary>
    public class V_FucPointSelectEntity
    {
        public string F_Id { get; set; }
        public string F_FunctionCode { get; set; }
        public string F_FunctionName { get; set; }
        public string F_ProjectId { get; set; }
        public string F_ModelId { get; set; }
        public string F_Type { get; set; }
    }
}
