/*
 * One audit row by module and page, mapped to table Base_AuditLog; Create stamps F_CreatorTime,
 * since no F_CreatorUserId exists.
 */
using System;

namespace Right.Domain.Entity.RightManage
{
    /// <summary>
    /// 操作日志
    /// </summary>
    public class Base_AuditLog : EntityBase
    {
        public string F_ModelName { get; set; }
        public string F_PageName { get; set; }
        public string F_CreateorNO { get; set; }
        public DateTime? F_CreatorTime { get; set; }
        public string F_CompanyId { get; set; }
    }
}
