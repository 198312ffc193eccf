/*
 * Tests BaseFunctionApp's function points. It covers text search, paging by project with optional
 * module and type filters, lists by company, and code-existence and module-use checks. It also
 * covers the highest code in a module, partial edits, and the delete guard that refuses a point
 * still held by a role right or a menu button.
 */
using System;
using System.Linq;
using Right.Application.App_GlobalResources;
using Right.Application.RightManage;
using Right.Code;
using Right.Domain.Entity.RightManage;
using Xunit;

namespace Right.Application.Tests
{
    public class FunctionPointTests : DatabaseTest
    {
        private readonly BaseFunctionApp app = new BaseFunctionApp();

        /// <summary>
        /// SubmitForm with an empty key creates the point and fills F_Id, which the tests use for
        /// later edits and links.
        /// </summary>
        private Base_FunctionNOEntity Add(string code, string projectId, string moduleId, string type = "button", int status = 1, string companyId = "c1")
        {
            var point = new Base_FunctionNOEntity { F_FunctionCode = code, F_FunctionName = "Point " + code, F_ProjectId = projectId, F_ModelId = moduleId, F_Type = type, F_Status = status, F_CompanyId = companyId };
            app.SubmitForm(point, "");
            return point;
        }

        [Fact]
        public void PointsAreListedFilteredAndSaved()
        {
            var point = Add("101", "p1", "m1");
            Add("102", "p1", "m1", "menu");
            Add("9", "p1", "m2", "button", 0);
            Add("201", "p2", "m3", "button", 1, "c2");
            Add("30", "p2", "m3", "button", 1, "c2");

            Assert.Equal("102", Assert.Single(app.GetList("Point 102")).F_FunctionCode);
            var page = new Pagination { rows = 1, page = 1, sidx = "F_FunctionCode", sord = "desc" };
            // Codes sort as text, so descending over p1's three points gives 9, 102, 101. One row
            // per page returns 9, and records counts all 3.
            Assert.Equal("9", Assert.Single(app.GetListByProjectId(page, "p1")).F_FunctionCode);
            Assert.Equal(3, page.records);
            Assert.Equal("101", Assert.Single(app.GetListByProjectId(page, "p1", "", "button", "m1")).F_FunctionCode);
            // An empty project id returns nothing rather than every point.
            Assert.Empty(app.GetListByProjectId(page, ""));
            // Point 9 belongs to c1 but has status 0, and it is left out.
            Assert.Equal(new[] { "101", "102" }, app.GetFunctionList("c1", "", "").Select(p => p.F_FunctionCode));
            Assert.Equal("101", Assert.Single(app.GetFunctionList("c1", "", "button")).F_FunctionCode);
            Assert.Equal(new[] { "101", "102" }, app.GetFucPointSelect("p1", "m1", "").Select(p => p.F_FunctionCode));
            Assert.Equal("102", Assert.Single(app.GetFucPointSelect("p1", "", "menu")).F_FunctionCode);
            Assert.Empty(app.GetFucPointSelect("", "", ""));
            // Existence is checked within a project: 101 exists in p1 but not in p2.
            Assert.True(app.CheckFucCodeExists("p1", "101"));
            Assert.False(app.CheckFucCodeExists("p2", "101"));
            Assert.True(app.CheckRelationFunciton("m1"));
            Assert.False(app.CheckRelationFunciton("m9"));
            // In m3 the highest is 201, not 30, so this comparison is numeric, unlike the text
            // sort of GetListByProjectId.
            Assert.Equal("102", app.GetMaxCodeInModel("m1").F_FunctionCode);
            Assert.Equal("201", app.GetMaxCodeInModel("m3").F_FunctionCode);

            // Only a name is sent, yet the stored code stays 101: an edit must keep fields the
            // form leaves unset.
            app.SubmitForm(new Base_FunctionNOEntity { F_FunctionName = "Renamed" }, point.F_Id);
            var saved = app.GetForm(point.F_Id);
            Assert.Equal(new[] { "101", "Renamed" }, new[] { saved.F_FunctionCode, saved.F_FunctionName });
        }

        [Fact]
        public void PointInUseIsNotDeleted()
        {
            var point = Add("101", "p1", "m1");
            var rights = new Base_RoleFunctionNOApp();
            rights.AddRoleFunction(new Base_RoleFunctionNOEntity { F_RoleId = "r1", F_FunctionId = point.F_Id });
            var menus = new BaseMenuApp();
            var button = new Base_FunctionDetailsEntity { F_Code = "b1", F_FunctionId = point.F_Id };
            menus.SubmitForm(button, "");

            // The first guard is the role right. Once that is removed, the menu button linked by
            // F_FunctionId is the second guard. Only with both gone does the delete succeed.
            Assert.Equal(Lang.Base_scsbczddxybydjsz, Assert.Throws<Exception>(() => app.DeleteForm(point.F_Id)).Message);
            rights.DeleteForm(rights.GetList().Single().F_Id);
            Assert.Equal(Lang.Base_scsbczddxybcdhanbd, Assert.Throws<Exception>(() => app.DeleteForm(point.F_Id)).Message);
            menus.DeleteForm(button.F_Id);
            app.DeleteForm(point.F_Id);
            Assert.Null(app.GetForm(point.F_Id));
        }
    }
}
