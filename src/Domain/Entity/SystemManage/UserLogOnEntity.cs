/*
 * Per-user logon data: a question and its answer, password, secret key, logon count and last two
 * visit times. Create fills neither creator field, since neither is declared.
 */
using System;

namespace Right.Domain.Entity.SystemManage
{
    /// <summary>
    /// 用户登录信息（F_Id 与 F_UserId 为用户主键）
    /// </summary>
    public class UserLogOnEntity : EntityBase
    {
        public string F_UserId { get; set; }
        public string F_Question { get; set; }
        public string F_AnswerQuestion { get; set; }
        public string F_UserPassword { get; set; }
        public string F_UserSecretkey { get; set; }
        public int? F_LogOnCount { get; set; }
        public DateTime? F_LastVisitTime { get; set; }
        public DateTime? F_PreviousVisitTime { get; set; }
    }
}
