/*
 * One button id and name, mapped to table BASE_BUTTON.
 */
namespace Right.Domain.Entity.SystemManage
{
    /// <summary>
    /// 按钮
    /// </summary>
    public class BASE_BUTTONEntity : EntityBase
    {
        public string BUTTONID { get; set; }
        public string BUTTONNAME { get; set; }
    }
}
