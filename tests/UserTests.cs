/*
 * Exercises the user service: saving users under a company, listing and filtering them, editing,
 * blocking any admin account, signing in and changing passwords. The log-on record is read through
 * UserLogOnApp, and login lookup goes through V_UserLoginApp. Sign-in is fed the 32-digit
 * lowercase MD5 that Typed builds, not the plain password. This is also why passwords given to
 * SubmitForm and RevisePassword must be stored in a form CheckLogin can compare against.
 */
using System;
using Right.Application.App_GlobalResources;
using Right.Application.RightManage;
using Right.Application.SystemManage;
using Right.Code;
using Right.Domain.Entity.RightManage;
using Right.Repository.RightManage;
using Xunit;

namespace Right.Application.Tests
{
    public class UserTests : DatabaseTest
    {
        private readonly Base_UserApp app = new Base_UserApp();

        /// <summary>
        /// What a log-in page sends: the 32-digit MD5 of what the person typed.
        /// </summary>
        private static string Typed(string password)
        {
            return Md5.md5(password, 32).ToLower();
        }

        private Base_UserEntity AddUser(string companyId, string account, int status = 0)
        {
            // Status 0 is the one sign-in accepts, and the tests use 1 for a locked account. The
            // plain password "pw-" plus the account is what Typed later hashes to sign in.
            var user = new Base_UserEntity { F_UserId = account, F_UserName = account + " name", F_PassWord = "pw-" + account, F_Status = status, F_DepartmentId = "D1", F_SortCode = 1 };
            app.SubmitForm(user, companyId, "");
            return user;
        }

        [Fact]
        public void UsersAreListedSavedAndEdited()
        {
            var org = AddCompany();
            var alice = AddUser(org[2], "alice");
            var bob = AddUser(org[2], "bob");
            new Base_UserRoleRepository().Insert(new Base_UserRoleEntity { F_Id = "ur1", F_UId = bob.F_Id, F_RId = "r1" });

            var saved = app.GetForm(alice.F_Id);
            // GetForm returns "******" in place of the password. The organization ids come from
            // the company id passed to SubmitForm.
            Assert.Equal(new[] { org[0], org[1], org[2], "******" }, new[] { saved.F_OrganizationId, saved.F_StrongHoldId, saved.F_CompanyId, saved.F_PassWord });
            Assert.Equal(2, app.GetList("D1").Count);
            Assert.Equal("bob", Assert.Single(app.GetList("", "bob")).F_UserId);
            // The third argument filters by role id through the user-role row added for bob.
            Assert.Equal("bob", Assert.Single(app.GetList("", "", "r1")).F_UserId);
            Assert.Equal("bob", Assert.Single(app.GetListByCompany(org[2], "", "r1")).F_UserId);
            Assert.Empty(app.GetListByCompany(org[1]));
            // The account check ignores case, so ALICE finds alice.
            Assert.True(app.CheckExistsOrgNo("ALICE"));
            Assert.False(app.CheckExistsOrgNo("carol"));

            // The edit sends only a name, yet the account, masked password and organization stay
            // as saved.
            app.SubmitForm(new Base_UserEntity { F_UserName = "Alice B" }, org[2], alice.F_Id);
            saved = app.GetForm(alice.F_Id);
            Assert.Equal(new[] { "alice", "Alice B", "******", org[0] }, new[] { saved.F_UserId, saved.F_UserName, saved.F_PassWord, saved.F_OrganizationId });
            app.UpdateForm(new Base_UserEntity { F_Id = alice.F_Id, F_Status = 1 });
            Assert.Equal(1, app.GetForm(alice.F_Id).F_Status);
        }

        [Fact]
        public void AdminAccountIsNeitherCreatedNorDeleted()
        {
            // Both creating "Admin" and deleting a row with account "admin" throw. Case does not
            // matter for the create check.
            var error = Assert.Throws<Exception>(() => app.SubmitForm(new Base_UserEntity { F_UserId = "Admin" }, "", ""));
            Assert.Equal(Lang.Base_bkyxjadminzh, error.Message);
            new Base_UserRepository().Insert(new Base_UserEntity { F_Id = "a", F_UserId = "admin" });
            error = Assert.Throws<Exception>(() => app.DeleteForm("a"));
            Assert.Equal(Lang.BaseUser_ShanChuShiBai, error.Message);

            app.DeleteForm(AddUser("", "bob").F_Id);
            Assert.Equal("admin", Assert.Single(app.GetList()).F_UserId);
        }

        [Fact]
        public void SignInChecksPasswordAndStatusAndCountsVisits()
        {
            var alice = AddUser("", "alice");
            AddUser("", "locked", 1);

            // Each successful sign-in adds one to the log-on count, giving 1 then 2. The second
            // visit's previous time equals the first visit's last time.
            Assert.Equal(alice.F_Id, app.CheckLogin("alice", Typed("pw-alice")).F_Id);
            var first = new UserLogOnApp().GetForm(alice.F_Id);
            app.CheckLogin("alice", Typed("pw-alice"));
            var second = new UserLogOnApp().GetForm(alice.F_Id);
            Assert.Equal(new int?[] { 1, 2 }, new[] { first.F_LogOnCount, second.F_LogOnCount });
            Assert.Equal(first.F_LastVisitTime, second.F_PreviousVisitTime);

            // Each failure has its own message: wrong password, unknown account, and an account
            // whose status is 1.
            Assert.Equal(Lang.BaseUser_MiMabzqqcxsr, Assert.Throws<Exception>(() => app.CheckLogin("alice", Typed("wrong"))).Message);
            Assert.Equal(Lang.BaseUser_ZhangHubczqcxsr, Assert.Throws<Exception>(() => app.CheckLogin("nobody", Typed("x"))).Message);
            Assert.Equal(Lang.BaseUser_ZhangHubxtsdqlxgly, Assert.Throws<Exception>(() => app.CheckLogin("locked", Typed("pw-locked"))).Message);
        }

        [Fact]
        public void RevisedPasswordReplacesTheOldOneWithOrWithoutALogOnRecord()
        {
            var alice = AddUser("", "alice");
            // RevisePassword takes the new plain password, and afterwards only its hash signs in.
            app.RevisePassword("new-pw", alice.F_Id);
            Assert.Throws<Exception>(() => app.CheckLogin("alice", Typed("pw-alice")));
            Assert.Equal(alice.F_Id, app.CheckLogin("alice", Typed("new-pw")).F_Id);

            // Bob is inserted straight through the repository, with no log-on record.
            // RevisePassword still makes his password work for sign-in.
            new Base_UserRepository().Insert(new Base_UserEntity { F_Id = "b", F_UserId = "bob", F_Status = 0 });
            app.RevisePassword("bob-pw", "b");
            Assert.Equal("b", app.CheckLogin("bob", Typed("bob-pw")).F_Id);
        }

        [Fact]
        public void LoginViewFindsUserByAccountCompanyNumberAndPassword()
        {
            var alice = AddUser(AddCompany()[2], "alice");
            AddUser("", "bob");
            var view = new V_UserLoginApp();
            // The view compares the password exactly as stored in the log-on record, so the masked
            // value and the plain text both match nothing. The "O3" lookup finds alice's company,
            // not bob's empty one.
            var stored = new UserLogOnApp().GetForm(alice.F_Id).F_UserPassword;
            Assert.Equal("alice", Assert.Single(view.GetList("alice", stored, "O3")).F_UserId);
            Assert.Empty(view.GetList("alice", "******", "O3"));
            Assert.Empty(view.GetList("alice", "pw-alice"));
            Assert.Empty(view.GetList("bob", "", "O3"));
        }
    }
}
