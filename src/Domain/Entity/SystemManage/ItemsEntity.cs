/*
 * Dictionary category holding only a parent link; maps to table Items.
 */
namespace Right.Domain.Entity.SystemManage
{
    /// <summary>
    /// 数据字典分类
    /// </summary>
    public class ItemsEntity : EntityBase
    {
        public string F_ParentId { get; set; }
    }
}
