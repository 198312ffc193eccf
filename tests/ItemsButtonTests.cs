/*
 * Tests ItemsApp saving, re-parenting and the delete guard on items with children. It also tests
 * BASE_BUTTONAPP paging, keyword search, partial edits and deletes.
 */
using System;
using Right.Application.App_GlobalResources;
using Right.Application.SystemManage;
using Right.Code;
using Right.Domain.Entity.SystemManage;
using Xunit;

namespace Right.Application.Tests
{
    public class ItemsButtonTests : DatabaseTest
    {
        [Fact]
        public void ItemsAreSavedAndGuardedOnDelete()
        {
            var app = new ItemsApp();
            var parent = new ItemsEntity { F_ParentId = "0" };
            app.SubmitForm(parent, "");
            var child = new ItemsEntity { F_ParentId = "elsewhere" };
            app.SubmitForm(child, "");
            // Resubmitting with the child's key moves it under parent. parent then refuses
            // deletion until the child is gone.
            app.SubmitForm(new ItemsEntity { F_ParentId = parent.F_Id }, child.F_Id);
            Assert.Equal(parent.F_Id, app.GetForm(child.F_Id).F_ParentId);

            Assert.Equal(Lang.Base_Org_Scsbczddxbhxjsj, Assert.Throws<Exception>(() => app.DeleteForm(parent.F_Id)).Message);
            app.DeleteForm(child.F_Id);
            app.DeleteForm(parent.F_Id);
            // With both deleted, the list is empty.
            Assert.Empty(app.GetList());
        }

        [Fact]
        public void ButtonsAreListedPagedSavedAndDeleted()
        {
            var app = new BASE_BUTTONAPP();
            var add = new BASE_BUTTONEntity { BUTTONID = "btnAdd", BUTTONNAME = "Add" };
            app.SubmitForm(add, "");
            app.SubmitForm(new BASE_BUTTONEntity { BUTTONID = "btnEdit", BUTTONNAME = "Edit" }, "");
            app.SubmitForm(new BASE_BUTTONEntity { BUTTONID = "btnDelete", BUTTONNAME = "Delete" }, "");

            // Button ids sort as text descending (btnEdit, btnDelete, btnAdd), so one row on page
            // one is btnEdit, and records is 3.
            var page = new Pagination { rows = 1, page = 1, sidx = "BUTTONID", sord = "desc" };
            Assert.Equal("btnEdit", Assert.Single(app.GetList(page, "")).BUTTONID);
            Assert.Equal(3, page.records);
            // The keyword ignores case: DELETE finds btnDelete.
            Assert.Equal("btnDelete", Assert.Single(app.GetList(page, "DELETE")).BUTTONID);

            // Only the name is sent, yet BUTTONID keeps btnAdd: an edit must keep fields left
            // unset.
            app.SubmitForm(new BASE_BUTTONEntity { BUTTONNAME = "Add new" }, add.F_Id);
            var saved = app.GetForm(add.F_Id);
            Assert.Equal(new[] { "btnAdd", "Add new" }, new[] { saved.BUTTONID, saved.BUTTONNAME });
            app.DeleteForm(add.F_Id);
            Assert.Equal(2, app.GetList().Count);
        }
    }
}
