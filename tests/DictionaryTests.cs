/*
 * Tests V_SysCodeInfoApp over code entries written straight through Base_SysCodeNameRepository.
 * Lists are filtered by group and language and sorted by F_SortCode. The per-group lookup uses the
 * current culture and is served from a cache after the first read.
 */
using System;
using System.Globalization;
using System.Linq;
using Right.Application.RightManage;
using Right.Domain.Entity.SystemOrganize;
using Right.Repository.RightManage;
using Xunit;

namespace Right.Application.Tests
{
    public class DictionaryTests : DatabaseTest
    {
        private readonly V_SysCodeInfoApp app = new V_SysCodeInfoApp();

        private static void AddEntry(string id, string groupCode, string language, int sortCode)
        {
            new Base_SysCodeNameRepository().Insert(new Base_SysCodeNameEntity { F_Id = id, F_SysGroupCode = groupCode, F_SysCode = id, F_SysName = "Name " + id, F_LuanguageId = language, F_SortCode = sortCode });
        }

        [Fact]
        public void EntriesAreListedByGroupAndLanguageInSortOrder()
        {
            AddEntry("m", "SEX", "zh-CN", 3);
            AddEntry("f", "SEX", "zh-CN", 1);
            AddEntry("male", "SEX", "en-US", 2);
            AddEntry("x", "OTHER", "zh-CN", 0);

            Assert.Equal(new[] { "f", "m" }, app.GetList("SEX", "zh-CN").Select(e => e.F_Id));
            // With no language given, all three SEX entries return in F_SortCode order: f (1),
            // male (2), m (3).
            Assert.Equal(new[] { "f", "male", "m" }, app.GetList("SEX").Select(e => e.F_Id));
            Assert.Equal(4, app.GetList().Count);
            Assert.Equal(4, new Base_SysCodeNameApp().GetList("").Count);
        }

        [Fact]
        public void GroupForTheCurrentLanguageIsReadFromTheCache()
        {
            // A new GUID group code means no earlier read can have cached this group.
            string groupCode = Guid.NewGuid().ToString();
            // Stored as ZH-CN yet found under culture zh-CN, so the language match ignores case.
            AddEntry("f", groupCode, "ZH-CN", 1);
            AddEntry("female", groupCode, "en-US", 1);
            CultureInfo.CurrentCulture = new CultureInfo("zh-CN");

            Assert.Equal("f", Assert.Single(app.GetSysCodeByGroupCode(groupCode)).F_Id);
            // m is added after the first read and is still absent from the second, showing the
            // group came from the cache.
            AddEntry("m", groupCode, "zh-CN", 2);
            Assert.Equal("f", Assert.Single(app.GetSysCodeByGroupCode(groupCode)).F_Id);
        }
    }
}
