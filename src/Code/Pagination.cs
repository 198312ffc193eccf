namespace Right.Code
{
    /// <summary>
    /// 分页信息
    /// </summary>
    public class Pagination
    {
        /// <summary>
        /// 每页行数
        /// </summary>
        public int rows { get; set; }
        /// <summary>
        /// 当前页（从 1 开始）
        /// </summary>
        public int page { get; set; }
        /// <summary>
        /// 排序列，多列以逗号分隔
        /// </summary>
        public string sidx { get; set; }
        /// <summary>
        /// 排序方式：asc 或 desc
        /// </summary>
        public string sord { get; set; }
        /// <summary>
        /// 总记录数，由查询填写
        /// </summary>
        public int records { get; set; }
    }
}
