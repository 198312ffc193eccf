/*
 * Builds filters for audit log records from a keyword, an optional day range and a company id, and
 * passes them with pagination to the audit log repository. It also records new entries. Both
 * methods use the one repository instance held by the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Right.Domain.Entity.RightManage;
using Right.Repository.RightManage;
using Right.Domain.IRepository.RightManage;
using Right.Code;
using System.Linq.Expressions;
using System.Data.Entity.SqlServer;

namespace Right.Application.RightManage
{
	public class Base_AuditLogApp
	{

        private IBase_AuditLogRepository service = new Base_AuditLogRepository();

        /// <summary>
        /// 获取操作日志列表
        /// </summary>
        /// <returns></returns>
        public List<Base_AuditLog> GetList(Pagination pagination, string kewword, string dateFrom, string dateTo, string companyId = "")
        {
            // Starts from ExtLinq.True so each optional filter is appended only when its input is
            // present. With no inputs, nothing further is added to the filter.
            Expression<Func<Base_AuditLog, bool>> fw = ExtLinq.True<Base_AuditLog>();
            if (!string.IsNullOrEmpty(kewword))
            {
                // Both sides are lowercased, so keyword matching ignores letter case across module
                // name, page name and creator number.
                fw = fw.And(t => t.F_ModelName.ToLower().Contains(kewword.ToLower()));
                fw = fw.Or(t => t.F_PageName.ToLower().Contains(kewword.ToLower()));
                fw = fw.Or(t => t.F_CreateorNO.ToLower().Contains(kewword.ToLower()));
            }
            DateTime dtFrom;
            // An empty or unparseable dateFrom skips the lower bound instead of failing.
            if (DateTime.TryParse(dateFrom, out dtFrom))
            {
                // DateDiff in days counts from the record's time to dtFrom, so a result of 0 or
                // less keeps records created on or after that day, whatever the time. A start one
                // day after the record gives 1 and excludes it.
                fw = fw.And(t => t.F_CreatorTime.HasValue && (SqlFunctions.DateDiff("dd", t.F_CreatorTime.Value, dtFrom) <= 0));
            }
            DateTime dtTo;

            if (DateTime.TryParse(dateTo, out dtTo))
            {
                // This mirrors the lower bound: a result of 0 or more keeps records created on or
                // before the dtTo day, so the whole end day counts even when dtTo has no time.
                fw = fw.And(t => t.F_CreatorTime.HasValue && (SqlFunctions.DateDiff("dd", t.F_CreatorTime.Value, dtTo) >= 0));
            }
            if (!string.IsNullOrEmpty(companyId))
            {
                fw = fw.And(t => t.F_CompanyId == companyId);
            }
            // The ordering by creation time applies to what FindList returns for this pagination.
            return service.FindList(fw, pagination).OrderBy(t => t.F_CreatorTime).ToList();

        }
        /// <summary>
        /// 提交表单
        /// </summary>
        /// <param name="itemsEntity"></param>
        /// <returns></returns>
        public void Add(Base_AuditLog itemsEntity)
        {
            // Create runs before Insert so whatever it sets on the entity is stored with it.
            itemsEntity.Create();
            service.Insert(itemsEntity);
        }
		
	}
}
