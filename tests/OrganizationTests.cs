/*
 * Tests BASE_ORGANIZATIONApp over a unit tree of organisation (layer 1), stronghold (layer 2) and
 * company (layer 3). It covers child lists and search, the unit-number check, partial edits and
 * the delete guard. It also walks the layers of the units from AddCompany up and down, and checks
 * that a unit of work dropped without Commit writes nothing.
 */
using Right.Application.RightManage;
using Right.Data;
using Right.Domain.Entity.RightManage;
using Xunit;

namespace Right.Application.Tests
{
    public class OrganizationTests : DatabaseTest
    {
        private readonly BASE_ORGANIZATIONApp app = new BASE_ORGANIZATIONApp();

        /// <summary>
        /// SubmitForm with an empty key creates the unit and fills F_Id, which is used as the next
        /// layer's parent.
        /// </summary>
        private BASE_ORGANIZATIONEntity Add(string no, string name, int layers, string parentId)
        {
            var entity = new BASE_ORGANIZATIONEntity { F_ORGANIZATIONNO = no, F_ORGANIZATIONNAME = name, F_Layers = layers, F_ParentId = parentId, F_SortCode = layers };
            app.SubmitForm(entity, "");
            return entity;
        }

        [Fact]
        public void TreeIsSavedListedAndGuardedOnDelete()
        {
            var group = Add("G01", "Group", 1, "0");
            var hold = Add("S01", "North", 2, group.F_Id);
            Add("S02", "South", 2, group.F_Id);

            // GetList with a parent id returns that unit's children: North and South.
            Assert.Equal(2, app.GetList(group.F_Id).Count);
            Assert.Equal("S02", Assert.Single(app.GetList(group.F_Id, "South")).F_ORGANIZATIONNO);
            // s01 counts as taken though stored as S01, so the number check ignores case.
            Assert.True(app.CheckExistsOrgNo("s01", group.F_Id));
            Assert.False(app.CheckExistsOrgNo("S01", hold.F_Id));

            // Only the name is sent; the number S01 must survive the edit.
            app.SubmitForm(new BASE_ORGANIZATIONEntity { F_ORGANIZATIONNAME = "Northern" }, hold.F_Id);
            var edited = app.GetForm(hold.F_Id);
            Assert.Equal("Northern", edited.F_ORGANIZATIONNAME);
            Assert.Equal("S01", edited.F_ORGANIZATIONNO);

            // The group still has South below it, so deletion is refused with the has-children
            // message.
            var error = Assert.Throws<System.Exception>(() => app.DeleteForm(group.F_Id));
            Assert.Equal(App_GlobalResources.Lang.Base_Org_Scsbczddxbhxjsj, error.Message);
            app.DeleteForm(hold.F_Id);
            Assert.Null(app.GetForm(hold.F_Id));
        }

        [Fact]
        public void ThreeLayersAreWalkedUpAndDown()
        {
            var ids = AddCompany();

            // From the company, the info walks up to its stronghold and organisation. From a
            // stronghold, no company is found, so F_CompanyId is null.
            var info = app.GetOrgInfo(ids[2]);
            Assert.Equal(ids, new[] { info.F_OrganizationId, info.F_StrongHoldId, info.F_CompanyId });
            Assert.Null(app.GetOrgInfo(ids[1]).F_CompanyId);
            // From the organisation, the list holds itself and both layers below, 3 units. From
            // the company, only itself.
            Assert.Equal(3, app.GetOrgList(ids[0]).Count);
            Assert.Equal(ids[2], Assert.Single(app.GetOrgList(ids[2])).F_Id);
            // Only the layer-3 unit counts as a company.
            Assert.Equal(ids[2], Assert.Single(app.GetAllCompany()).F_Id);

            // One call gathers codes and names for the company and the two units above it.
            var model = app.GetCompanyInfoById(ids[2]);
            Assert.Equal(new[] { "O3", "Unit 3", "O2", "Unit 2", "O1", "Unit 1" },
                new[] { model.CompanyCode, model.CompanyName, model.StrongHoldCode, model.StrongHoldName, model.OrganizationCode, model.OrganizationName });
        }

        [Fact]
        public void UnitOfWorkWithoutCommitWritesNothing()
        {
            // BeginTrans opens a unit of work. Disposing it without Commit must leave the insert
            // unsaved.
            using (var db = new RepositoryBase().BeginTrans())
            {
                db.Insert(new BASE_ORGANIZATIONEntity { F_Id = "x", F_ORGANIZATIONNO = "X" });
            }
            Assert.Empty(app.GetList());
        }
    }
}
