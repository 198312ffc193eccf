/*
 * Checks the role service and the role-to-function link service on the test database. Roles are
 * added per company with a status. The tests list, edit and delete them, confirming that a delete
 * also clears the role's function links and user-role rows while leaving other roles' links alone.
 */
using System.Linq;
using Right.Application.RightManage;
using Right.Domain.Entity.RightManage;
using Right.Repository.RightManage;
using Xunit;

namespace Right.Application.Tests
{
    public class RoleTests : DatabaseTest
    {
        private readonly Base_RoleApp app = new Base_RoleApp();
        private readonly Base_RoleFunctionNOApp rights = new Base_RoleFunctionNOApp();

        /// <summary>
        /// Status defaults to 1. The first test passes 0 to add a role that some queries leave out.
        /// </summary>
        private Base_RoleEntity AddRole(string code, string companyId, int status = 1)
        {
            var role = new Base_RoleEntity { F_RoleCode = code, F_RoleName = code + " role", F_CompanyId = companyId, F_Status = status };
            app.SubmitForm(role, "");
            return role;
        }

        [Fact]
        public void RolesAreListedSavedAndEdited()
        {
            var admins = AddRole("ADM", "c1");
            AddRole("USR", "c1");
            AddRole("OFF", "c1", 0);
            AddRole("ADM2", "c2");

            // GetList by company counts the status-0 role OFF too, giving 3 for c1.
            Assert.Equal(3, app.GetList("c1").Count);
            // An empty company with a keyword searches every company, so ADM2 from c2 matches ADM.
            Assert.Equal(new[] { "ADM", "ADM2" }, app.GetList("", "ADM").Select(r => r.F_RoleCode));
            // Of the other c1 roles, USR and OFF, only USR is returned, so this list also drops
            // the status-0 role.
            Assert.Equal("USR", Assert.Single(app.GetOtherRoleList("c1", admins.F_Id)).F_RoleCode);
            Assert.True(app.CheckRoleCode("USR"));
            Assert.False(app.CheckRoleCode("NONE"));

            app.SubmitForm(new Base_RoleEntity { F_RoleName = "Admins" }, admins.F_Id);
            var saved = app.GetForm(admins.F_Id);
            Assert.Equal(new[] { "ADM", "Admins" }, new[] { saved.F_RoleCode, saved.F_RoleName });
        }

        [Fact]
        public void DeletingARoleRemovesItsLinksOrNothing()
        {
            var role = AddRole("ADM", "c1");
            var other = AddRole("USR", "c1");
            rights.AddRoleFunction(new Base_RoleFunctionNOEntity { F_RoleId = role.F_Id, F_FunctionId = "f1" });
            rights.AddRoleFunction(new Base_RoleFunctionNOEntity { F_RoleId = other.F_Id, F_FunctionId = "f1" });
            new Base_UserRoleRepository().Insert(new Base_UserRoleEntity { F_Id = "ur1", F_UId = "u1", F_RId = role.F_Id });

            // An unknown id returns false, sets the message to the asserted string and removes
            // nothing.
            Assert.False(app.DeleteForm("missing", out string msg));
            Assert.Equal("数据异常！", msg);
            Assert.Equal(2, app.GetList().Count);

            // The delete also removes ADM's function link and user-role row. The link belonging to
            // USR remains.
            Assert.True(app.DeleteForm(role.F_Id, out msg));
            Assert.Equal(other.F_Id, Assert.Single(app.GetList()).F_Id);
            Assert.Equal(other.F_Id, Assert.Single(rights.GetList()).F_RoleId);
            Assert.Empty(new Base_UserRoleRepository().IQueryable());
        }

        [Fact]
        public void RoleRightsAreAddedListedAndDeleted()
        {
            var right = new Base_RoleFunctionNOEntity { F_RoleId = "r1", F_FunctionId = "f1" };
            rights.AddRoleFunction(right);
            rights.AddRoleFunction(new Base_RoleFunctionNOEntity { F_RoleId = "r2", F_FunctionId = "f1" });

            Assert.Equal("r1", Assert.Single(rights.GetListByRoleId("r1")).F_RoleId);
            // An empty role id returns links for every role.
            Assert.Equal(2, rights.GetListByRoleId("").Count);
            rights.DeleteForm(right.F_Id);
            Assert.Equal("r2", Assert.Single(rights.GetList()).F_RoleId);
        }
    }
}
