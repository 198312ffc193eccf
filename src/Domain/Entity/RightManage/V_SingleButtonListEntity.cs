/*
 * Row of the V_SingleButtonList view, pairing a button's code and name with its function code,
 * project and parent's name.
 */
namespace Right.Domain.Entity.RightManage
{
    /// <summary>
    /// 视图：按钮及其上级菜单名称
    /// </summary>
    public class V_SingleButtonListEntity
    {
        public string F_Id { get; set; }
        public string F_Code { get; set; }
        public string F_Name { get; set; }
        public string F_FunctionCode { get; set; }
        public string F_ProjectId { get; set; }
        public string F_ParentName { get; set; }
    }
}
