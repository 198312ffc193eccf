/*
 * Tests BaseMenuApp over a tree of menu groups (layer 1), menus (layer 2) and buttons or business
 * entries (layer 3). It covers per-project listing and paging, partial edits, the child guard on
 * delete, and two sheet imports. Each import row becomes a layer-3 button plus a linked function
 * point, numbered inside its module's range. Any bad row makes the whole import write nothing.
 * Company and creator come from the project and the operator set up by AddProject.
 */
using System;
using System.Data;
using System.Linq;
using Right.Application.RightManage;
using Right.Code;
using Right.Domain.Entity.RightManage;
using Xunit;

namespace Right.Application.Tests
{
    public class MenuTests : DatabaseTest
    {
        private readonly BaseMenuApp app = new BaseMenuApp();

        /// <summary>
        /// SubmitForm with an empty key creates the node and fills F_Id, which callers use as the
        /// parent for the next layer.
        /// </summary>
        private Base_FunctionDetailsEntity Add(string name, string type, int layers, string parentId, string projectId = "p1")
        {
            var entity = new Base_FunctionDetailsEntity { F_Code = name, F_Name = name, F_Type = type, F_Layers = layers, F_Status = 1, F_ParentId = parentId, F_ProjectId = projectId, F_SortCode = layers, F_FunctionCode = "F" + name };
            app.SubmitForm(entity, "");
            return entity;
        }

        /// <summary>
        /// An import sheet; each row: 按钮编号, 按钮名称, 功能点名称, 作用页面, 模块编号, 归属菜单.
        /// </summary>
        private static DataTable Sheet(params string[][] rows)
        {
            var table = new DataTable();
            // The seventh column 备注 is never filled. Five-value rows leave 归属菜单 and 备注 as DBNull,
            // since Rows.Add accepts fewer values than columns.
            foreach (var column in new[] { "按钮编号", "按钮名称", "功能点名称", "作用页面", "模块编号", "归属菜单", "备注" })
            {
                table.Columns.Add(column);
            }
            foreach (var row in rows)
            {
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// A signed-in operator, project P1 of company c1 with modules M1 (numbers 100 to 103) and M2 (from 9) and menu Orders.
        /// </summary>
        private string AddProject(out string menuId)
        {
            // The imports copy this operator's UserId into F_CreatorUserId, as later asserted.
            OperatorProvider.Provider.AddCurrent(new OperatorModel { UserId = "u1", UserCode = "alice" });
            var project = new Base_ProjectEntity { F_ProjectCode = "P1", F_CompanyId = "c1" };
            new Base_ProjectApp().SubmitForm(project, "");
            // M1 allows numbers 100 to 103 only. M2 sets only a start of 9.
            new Base_ModelApp().SubmitForm(new Base_ModelEntity { F_ModelCode = "M1", F_ProjectId = project.F_Id, F_FunctionNoFrom = 100, F_FunctionNoTo = 103 }, "", "");
            new Base_ModelApp().SubmitForm(new Base_ModelEntity { F_ModelCode = "M2", F_ProjectId = project.F_Id, F_FunctionNoFrom = 9 }, "", "");
            // The menu sits under root "0" at layer 2 in the new project; the imports hang their
            // buttons under it.
            menuId = Add("Orders", "menu", 2, "0", project.F_Id).F_Id;
            return project.F_Id;
        }

        [Fact]
        public void MenusAndButtonsAreListedSavedAndGuarded()
        {
            var group = Add("Sales", "menugroup", 1, "0");
            var menu = Add("Orders", "menu", 2, group.F_Id);
            var button = Add("Approve", "button", 3, menu.F_Id);
            Add("Report", "bussiness", 3, menu.F_Id);
            Add("Other", "menugroup", 1, "0", "p2");

            // GetMenuList returns only p1's groups and menus; the button, the business entry and
            // p2's group are left out.
            Assert.Equal(new[] { "Sales", "Orders" }, app.GetMenuList("p1").Select(m => m.F_Name));
            Assert.Equal("Sales", Assert.Single(app.GetMenuGroupList("p1")).F_Name);
            // An empty project id lists menu groups across projects: Sales and Other.
            Assert.Equal(2, app.GetMenuGroupList("").Count);
            var page = new Pagination { rows = 1, page = 1, sidx = "F_Code", sord = "asc" };
            // Both children of Orders, the button and the business entry, are counted, so records
            // is 2. Ascending by code puts Approve on page one.
            Assert.Equal("Approve", Assert.Single(app.GetButtonList(page, "p1", menu.F_Id)).F_Name);
            Assert.Equal(2, page.records);
            Assert.Equal("Report", Assert.Single(app.GetBussinessGridJson(page, "p1", "Rep")).F_Name);
            Assert.Equal("Orders", Assert.Single(app.GetList("Ord")).F_Name);
            Assert.Equal(5, app.GetList().Count);

            app.SubmitForm(new Base_FunctionDetailsEntity { F_Name = "Approve all" }, button.F_Id);
            var saved = app.GetForm(button.F_Id);
            Assert.Equal(new[] { "Approve", "Approve all" }, new[] { saved.F_Code, saved.F_Name });
            // Orders still has children, so its deletion is refused.
            Assert.Equal("删除失败！操作的对象包含了下级数据。", Assert.Throws<Exception>(() => app.DeleteForm(menu.F_Id)).Message);
            app.DeleteForm(button.F_Id);
            Assert.Null(app.GetForm(button.F_Id));
        }

        [Fact]
        public void ButtonImportNumbersRowsPerModuleAndSkipsDuplicates()
        {
            string projectId = AddProject(out string menuId);
            // First sheet: add gets 100 and del gets 101. Module m1 matches M1 regardless of case.
            Assert.True(app.SaveButtonExport(Sheet(new[] { "add", "Add", "", "pg", "M1" }, new[] { "del", "Delete", "Remove", "pg", "m1" }), menuId, projectId, out string msg), msg);
            // Second sheet: add is skipped as a duplicate, yet edit is numbered 103, not 102, so
            // the skipped row still uses up a number.
            Assert.True(app.SaveButtonExport(Sheet(new[] { "add", "Add", "", "pg", "M1" }, new[] { "edit", "Edit", "", "pg", "M1" }), menuId, projectId, out msg), msg);

            var buttons = app.GetList().Where(b => b.F_Type == "button").OrderBy(b => b.F_FunctionCode).ToList();
            Assert.Equal(new[] { "add:100", "del:101", "edit:103" }, buttons.Select(b => b.F_Code + ":" + b.F_FunctionCode));
            // Every imported button sits at layer 3 under the menu, with company c1 from the
            // project and creator u1 from the operator.
            Assert.All(buttons, b => Assert.True(b.F_Layers == 3 && b.F_ParentId == menuId && b.F_CompanyId == "c1" && b.F_CreatorUserId == "u1" && b.F_CreatorTime != null));
            var points = new BaseFunctionApp().GetList("");
            // Each button gets its own point. The point name is 功能点名称 when given (Remove) and
            // otherwise the button name (Add, Edit).
            Assert.Equal(new[] { "100:Add", "101:Remove", "103:Edit" }, points.Select(p => p.F_FunctionCode + ":" + p.F_FunctionName));
            // In code order, each button's F_FunctionId is the id of its point.
            Assert.Equal(buttons.Select(b => b.F_FunctionId), points.Select(p => p.F_Id));

            // Codes 9 and 10 are taken: the next is 11, not 10 again.
            Assert.True(app.SaveButtonExport(Sheet(new[] { "b9", "B9", "", "pg", "M2" }, new[] { "b10", "B10", "", "pg", "M2" }), menuId, projectId, out msg), msg);
            Assert.True(app.SaveButtonExport(Sheet(new[] { "b11", "B11", "", "pg", "M2" }), menuId, projectId, out msg), msg);
            Assert.Equal("11", app.GetList().Single(b => b.F_Code == "b11").F_FunctionCode);
        }

        [Fact]
        public void ButtonImportWithABadRowWritesNothing()
        {
            string projectId = AddProject(out string menuId);
            var good = new[] { "add", "Add", "", "pg", "M1" };
            // Error messages number rows from 1. The good first row is not written either.
            Assert.False(app.SaveButtonExport(Sheet(good, new[] { "", "Delete", "", "pg", "M1" }), menuId, projectId, out string msg));
            Assert.Equal("第2条数据，按钮编号不能为空！", msg);
            // M9 is no module of the project.
            Assert.False(app.SaveButtonExport(Sheet(good, new[] { "del", "Delete", "", "pg", "M9" }), menuId, projectId, out msg));
            Assert.Equal("第2条数据，模块编号不存在！", msg);
            // Five rows in M1 would need numbers 100 to 104, but M1 stops at 103.
            Assert.False(app.SaveButtonExport(Sheet(Enumerable.Range(1, 5).Select(i => new[] { "b" + i, "B" + i, "", "pg", "M1" }).ToArray()), menuId, projectId, out msg));
            Assert.Equal("模块编号M1下已达到最大编号！", msg);
            // An unknown project id fails before any row is read.
            Assert.False(app.SaveButtonExport(Sheet(good), menuId, "missing", out msg));
            Assert.Equal("获取项目信息异常!", msg);

            // After four failed imports only the menu remains and no function point exists, so
            // each failure wrote nothing.
            Assert.Equal(menuId, Assert.Single(app.GetList()).F_Id);
            Assert.Empty(new BaseFunctionApp().GetList());
        }

        [Fact]
        public void SingleButtonImportPutsEachRowUnderItsMenu()
        {
            string projectId = AddProject(out string menuId);
            // This import takes the parent menu from each row's 归属菜单 column by name, rather than
            // from a menu id argument.
            Assert.True(app.SaveSingleButtonExport(Sheet(new[] { "add", "Add", "", "pg", "M1", "Orders" }), projectId, out string msg), msg);
            var button = app.GetList().Single(b => b.F_Type == "button");
            Assert.Equal(new[] { menuId, "100", "u1" }, new[] { button.F_ParentId, button.F_FunctionCode, button.F_CreatorUserId });

            // A menu name with no match fails the row, and an empty name fails with its own
            // message.
            Assert.False(app.SaveSingleButtonExport(Sheet(new[] { "del", "Delete", "", "pg", "M1", "Nowhere" }), projectId, out msg));
            Assert.Equal("第1条数据，归属菜单不存在！", msg);
            Assert.False(app.SaveSingleButtonExport(Sheet(new[] { "del", "Delete", "", "pg", "M1", "" }), projectId, out msg));
            Assert.Equal("第1条数据，归属菜单不能为空！", msg);
            // The first import's point is still the only one: the failed imports added none.
            Assert.Single(new BaseFunctionApp().GetList());

            // M2 numbering runs as in the other import: 9 and 10, then 11.
            Assert.True(app.SaveSingleButtonExport(Sheet(new[] { "b9", "B9", "", "pg", "M2", "Orders" }, new[] { "b10", "B10", "", "pg", "M2", "Orders" }), projectId, out msg), msg);
            Assert.True(app.SaveSingleButtonExport(Sheet(new[] { "b11", "B11", "", "pg", "M2", "Orders" }), projectId, out msg), msg);
            Assert.Equal("11", app.GetList().Single(b => b.F_Code == "b11").F_FunctionCode);
        }

        [Fact]
        public void SingleButtonsAreListedAndDeletedWithTheirPointsAndRights()
        {
            string projectId = AddProject(out string menuId);
            app.SaveSingleButtonExport(Sheet(new[] { "add", "Add", "", "pg", "M1", "Orders" }, new[] { "del", "Delete", "", "pg", "M1", "Orders" }), projectId, out string msg);
            // Each listed button carries its menu's name in F_ParentName.
            var page = new Pagination { rows = 10, page = 1, sidx = "F_Code" };
            var list = app.GetSingleButtonList(page, projectId);
            Assert.Equal(new[] { "add:Orders", "del:Orders" }, list.Select(b => b.F_Code + ":" + b.F_ParentName));
            Assert.Equal("del", Assert.Single(app.GetSingleButtonList(page, projectId, "Delete")).F_Code);
            // An empty project id lists nothing.
            Assert.Empty(app.GetSingleButtonList(page, ""));

            var rights = new Base_RoleFunctionNOApp();
            // Gives role r1 a right on add's function point, so the delete below must remove
            // rights too.
            rights.AddRoleFunction(new Base_RoleFunctionNOEntity { F_RoleId = "r1", F_FunctionId = app.GetForm(list[0].F_Id).F_FunctionId });
            // Ids are comma-separated, and the unknown id "missing" does not fail the call.
            Assert.True(app.DeleteSingleButtons(list[0].F_Id + ",missing", out msg), msg);
            Assert.Equal("del", Assert.Single(app.GetSingleButtonList(page, projectId)).F_Code);
            // Deleting add also removed its point 100 and the role right; del and point 101
            // remain.
            Assert.Equal("101", Assert.Single(new BaseFunctionApp().GetList()).F_FunctionCode);
            Assert.Empty(rights.GetList());
        }
    }
}
