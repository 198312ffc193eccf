/*
 * One dictionary entry: a code and display name within a group, per language id, with a sort code.
 */
namespace Right.Domain.Entity.SystemOrganize
{
    /// <summary>
    /// 系统字典编码名称
    /// </summary>
    public class Base_SysCodeNameEntity : EntityBase
    {
        public string F_SysGroupCode { get; set; }
        public string F_SysCode { get; set; }
        public string F_SysName { get; set; }
        public string F_LuanguageId { get; set; }
        public int? F_SortCode { get; set; }
    }
}
