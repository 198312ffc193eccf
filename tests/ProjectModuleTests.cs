/*
 * Runs the project and module services against the test database. The tests add projects with an
 * empty key and then list, page, search, edit and delete them. Modules are saved under a company,
 * queried, and kept from deletion while a child exists. The counts asserted only hold if each test
 * starts with no rows.
 */
using System;
using System.Linq;
using Right.Application.App_GlobalResources;
using Right.Application.RightManage;
using Right.Code;
using Right.Domain.Entity.RightManage;
using Right.Repository.RightManage;
using Xunit;

namespace Right.Application.Tests
{
    public class ProjectModuleTests : DatabaseTest
    {
        private readonly Base_ProjectApp projects = new Base_ProjectApp();
        private readonly Base_ModelApp modules = new Base_ModelApp();

        /// <summary>
        /// An empty key makes SubmitForm insert. The tests then read F_Id from this same object, so
        /// the insert must fill the id on the entity passed in.
        /// </summary>
        private Base_ProjectEntity AddProject(string code, string companyId = "c1")
        {
            var project = new Base_ProjectEntity { F_ProjectCode = code, F_ProjectName = "Project " + code, F_CompanyId = companyId };
            projects.SubmitForm(project, "");
            return project;
        }

        [Fact]
        public void ProjectsAreListedPagedSavedAndEdited()
        {
            var first = AddProject("P1");
            AddProject("P2");
            AddProject("P3", "c2");

            // With one row per page and codes descending, the c1 rows order P2, P1, so page 2
            // holds only P1. records counts every c1 match (2), not the rows returned, and P3 is
            // left out as a c2 project.
            var page = new Pagination { rows = 1, page = 2, sidx = "F_ProjectCode", sord = "desc" };
            Assert.Equal("P1", Assert.Single(projects.GetList(page, "c1")).F_ProjectCode);
            Assert.Equal(2, page.records);
            Assert.Equal("P3", Assert.Single(projects.GetList(new Pagination { rows = 10, page = 1 }, "", "Project P3")).F_ProjectCode);
            Assert.Equal(3, projects.GetList().Count);
            Assert.True(projects.CheckProjectCodeExists("P2"));
            Assert.False(projects.CheckProjectCodeExists("P9"));

            // The form carries only a new name, yet the saved row keeps code P1: an edit leaves
            // the code as it was.
            projects.SubmitForm(new Base_ProjectEntity { F_ProjectName = "First" }, first.F_Id);
            var saved = projects.GetForm(first.F_Id);
            Assert.Equal(new[] { "P1", "First" }, new[] { saved.F_ProjectCode, saved.F_ProjectName });
        }

        [Fact]
        public void ProjectWithModulesIsNotDeleted()
        {
            var used = AddProject("P1");
            var free = AddProject("P2");
            modules.SubmitForm(new Base_ModelEntity { F_ModelCode = "M1", F_ProjectId = used.F_Id }, "", "");

            // DeleteForm throws a plain Exception with this resource message, and the final
            // single-row check shows the used project survives.
            Assert.Equal(Lang.Base_scsbczddxybyy, Assert.Throws<Exception>(() => projects.DeleteForm(used.F_Id)).Message);
            projects.DeleteForm(free.F_Id);
            Assert.Equal(used.F_Id, Assert.Single(projects.GetList()).F_Id);
        }

        [Fact]
        public void ModulesAreListedSavedAndGuardedOnDelete()
        {
            var org = AddCompany();
            // The stale company id is overwritten. Organization, stronghold and company on the
            // saved module all come from the id passed as the third argument, matching the three
            // ids AddCompany returns.
            var parent = new Base_ModelEntity { F_ModelCode = "M1", F_ModelName = "Sales", F_ProjectId = "p1", F_SortCode = 1, F_CompanyId = "stale" };
            modules.SubmitForm(parent, "", org[2]);
            var child = new Base_ModelEntity { F_ModelCode = "M2", F_ModelName = "Orders", F_ProjectId = "p1", F_ParentId = parent.F_Id, F_SortCode = 2 };
            modules.SubmitForm(child, "", org[2]);
            modules.SubmitForm(new Base_ModelEntity { F_ModelCode = "M3", F_ProjectId = "p2" }, "", "");

            var saved = modules.GetForm(parent.F_Id);
            Assert.Equal(org, new[] { saved.F_OrganizationId, saved.F_StrongHoldId, saved.F_CompanyId });
            Assert.Equal("M2", Assert.Single(modules.GetList("Orders", org[2])).F_ModelCode);
            Assert.Equal(new[] { "M1", "M2" }, modules.GetModelListByProject("p1").Select(m => m.F_ModelCode));
            Assert.Empty(modules.GetModelListByProject(""));
            // The code check ignores case (m1 finds M1) and is scoped by company, so org[1] does
            // not see M1.
            Assert.True(modules.CheckExistsNo(org[2], "m1"));
            Assert.False(modules.CheckExistsNo(org[1], "M1"));

            modules.SubmitForm(new Base_ModelEntity { F_ModelName = "Sales 2" }, parent.F_Id, org[2]);
            saved = modules.GetForm(parent.F_Id);
            Assert.Equal(new[] { "M1", "Sales 2", org[2] }, new[] { saved.F_ModelCode, saved.F_ModelName, saved.F_CompanyId });

            Assert.Equal(Lang.Base_Org_Scsbczddxbhxjsj, Assert.Throws<Exception>(() => modules.DeleteForm(parent.F_Id)).Message);
            modules.DeleteForm(child.F_Id);
            modules.DeleteForm(parent.F_Id);
            Assert.Equal("M3", Assert.Single(modules.GetList("")).F_ModelCode);
        }

        [Fact]
        public void OnlyAdminSeesEveryModule()
        {
            modules.SubmitForm(new Base_ModelEntity { F_ModelCode = "M1" }, "", AddCompany()[2]);
            new Base_ModelRepository().Insert(new Base_ModelEntity { F_Id = "shared", F_ModelCode = "M0", F_CompanyId = "" });

            // AddCurrent swaps the signed-in operator. With user code ADMIN both modules are
            // listed, while alice sees only the row inserted with an empty company id.
            OperatorProvider.Provider.AddCurrent(new OperatorModel { UserId = "u1", UserCode = "ADMIN" });
            Assert.Equal(2, modules.GetModelList().Count);
            OperatorProvider.Provider.AddCurrent(new OperatorModel { UserId = "u2", UserCode = "alice" });
            Assert.Equal("shared", Assert.Single(modules.GetModelList()).F_Id);
        }
    }
}
