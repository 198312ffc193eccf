/*
 * Tests Base_AuditLogApp against the fresh database each DatabaseTest starts with. Add must stamp
 * an id and a creation time. GetList must filter by keyword, company and a range of whole days,
 * sort and page. Ids joins the returned ids into one string, so a whole result order is asserted
 * at once.
 */
using System;
using System.Linq;
using Right.Application.RightManage;
using Right.Code;
using Right.Domain.Entity.RightManage;
using Right.Repository.RightManage;
using Xunit;

namespace Right.Application.Tests
{
    public class AuditLogTests : DatabaseTest
    {
        private readonly Base_AuditLogApp app = new Base_AuditLogApp();

        private string Ids(string keyword, string dateFrom, string dateTo, string companyId = "", Pagination page = null)
        {
            return string.Concat(app.GetList(page ?? new Pagination { rows = 10, page = 1, sidx = "F_Id" }, keyword, dateFrom, dateTo, companyId).Select(e => e.F_Id));
        }

        [Fact]
        public void AddStampsIdAndTime()
        {
            var entry = new Base_AuditLog { F_ModelName = "Users" };
            app.Add(entry);
            // With no filters, the single row read back must be the added entry, with
            // F_CreatorTime set within the last minute.
            var saved = Assert.Single(app.GetList(new Pagination { rows = 10, page = 1 }, "", "", ""));
            Assert.Equal(entry.F_Id, saved.F_Id);
            Assert.InRange(saved.F_CreatorTime.Value, DateTime.Now.AddMinutes(-1), DateTime.Now);
        }

        [Fact]
        public void ListFiltersByKeywordCompanyAndWholeDays()
        {
            var repository = new Base_AuditLogRepository();
            repository.Insert(new Base_AuditLog { F_Id = "a", F_ModelName = "Users", F_PageName = "List", F_CreateorNO = "U01", F_CompanyId = "c1", F_CreatorTime = new DateTime(2020, 1, 4, 23, 59, 0) });
            repository.Insert(new Base_AuditLog { F_Id = "b", F_ModelName = "Roles", F_PageName = "Edit", F_CreateorNO = "U02", F_CompanyId = "c1", F_CreatorTime = new DateTime(2020, 1, 5, 0, 0, 0) });
            repository.Insert(new Base_AuditLog { F_Id = "c", F_ModelName = "Menus", F_PageName = "List", F_CreateorNO = "u03", F_CompanyId = "c1", F_CreatorTime = new DateTime(2020, 1, 5, 23, 59, 0) });
            repository.Insert(new Base_AuditLog { F_Id = "d", F_ModelName = "Users", F_PageName = "View", F_CreateorNO = "U04", F_CompanyId = "c2", F_CreatorTime = new DateTime(2020, 1, 6, 0, 0, 0) });

            // Dates bound whole days. A range of 2020-01-05 to 2020-01-05 keeps b (00:00) and c
            // (23:59) but drops a (Jan 4, 23:59) and d (Jan 6, 00:00).
            Assert.Equal("bc", Ids("", "2020-01-05", "2020-01-05"));
            Assert.Equal("abc", Ids("", "", "2020-01-05"));
            // The time in dateFrom is expected to be dropped to its day, since b at 00:00 still
            // passes. An unreadable dateTo sets no upper bound, so d is kept.
            Assert.Equal("bcd", Ids("", "2020-01-05 18:00", "not a date"));
            // Keyword matching ignores case and covers model name (USERS), page name (list) and
            // creator number (U03 finds u03).
            Assert.Equal("ad", Ids("USERS", "", ""));
            Assert.Equal("ac", Ids("list", "", ""));
            Assert.Equal("c", Ids("U03", "", ""));
            Assert.Equal("d", Ids("", "", "", "c2"));

            // Newest first with two rows per page: page 2 holds the two oldest, a then b. records
            // is set to the full count of 4.
            var page = new Pagination { rows = 2, page = 2, sidx = "F_CreatorTime", sord = "desc" };
            Assert.Equal("ab", Ids("", "", "", "", page));
            Assert.Equal(4, page.records);
        }
    }
}
