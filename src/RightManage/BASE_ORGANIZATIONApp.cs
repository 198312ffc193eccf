/*
 * Reads and maintains the BASE_ORGANIZATION tree through a repository created per instance; each
 * row points to its parent by F_ParentId and carries a depth in F_Layers. Lists, single lookups,
 * inserts and updates go straight to the repository, while deletion first checks for child rows.
 * Two recursive SQL queries walk the tree, one upward from a node to resolve its layer 1, 2 and 3
 * ancestors and one downward to collect a node and everything below it. Company details are built
 * by following parent links two steps up and are cached for five minutes per company id.
 */
using Right.Domain;
using Right.Domain.ViewModel;
using Right.Domain.Entity.RightManage;
using Right.Domain.IRepository.RightManage;
using Right.Repository.RightManage;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using Right.Application.App_GlobalResources;
using Right.Code.Right;
using Right.Code;

namespace Right.Application.RightManage
{
    public class BASE_ORGANIZATIONApp
    {
        private IBASE_ORGANIZATIONRepository service = new BASE_ORGANIZATIONRepository();
        /// <summary>
        /// Builds one predicate from the optional keyword and parent id and returns matching rows
        /// ordered by F_SortCode; with both arguments empty the predicate stays true and every row
        /// is returned.
        /// </summary>
        public List<BASE_ORGANIZATIONEntity> GetList(string itemId = "", string keyword = "")
        {
            var expression = ExtLinq.True<BASE_ORGANIZATIONEntity>();

            if (!string.IsNullOrEmpty(keyword))
            {
                expression = expression.And(t => t.F_ORGANIZATIONNO.Contains(keyword));
                // The keyword terms are chained before the parent condition, so the parent filter
                // is combined last onto whatever the keyword part produced.
                expression = expression.Or(t => t.F_ORGANIZATIONNAME.Contains(keyword));
            }
            if (!string.IsNullOrEmpty(itemId))
            {
                expression = expression.And(t => t.F_ParentId == itemId);
            }

            return service.IQueryable(expression).OrderBy(t => t.F_SortCode).ToList();
        }

        public List<BASE_ORGANIZATIONEntity> GetList()
        {
            return service.IQueryable().ToList();
        }

        public BASE_ORGANIZATIONEntity GetForm(string keyValue)
        {
            return service.FindEntity(keyValue);
        }

        public void DeleteForm(string keyValue)
        {
            // Deletion is refused while any row still names this id as its parent, so children
            // must be removed first and no row is left pointing at a missing parent.
            if (service.IQueryable().Count(t => t.F_ParentId.Equals(keyValue)) > 0)
            {
                throw new Exception(Lang.Base_Org_Scsbczddxbhxjsj);
            }
            service.Delete(t => t.F_Id.Equals(keyValue));
        }

        public void SubmitForm(BASE_ORGANIZATIONEntity itemsEntity, string keyValue)
        {
            // An empty key means a new row, built with Create and inserted; any other key is
            // passed to Modify and the entity is updated.
            if (!string.IsNullOrEmpty(keyValue))
            {
                itemsEntity.Modify(keyValue);
                service.Update(itemsEntity);
            }
            else
            {
                itemsEntity.Create();
                service.Insert(itemsEntity);
            }
        }

        /// <summary>
        /// 检查机构编码是否重复
        /// </summary>
        /// <param name="orgNo"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public bool CheckExistsOrgNo(string orgNo,string parentId)
        {
            bool rv = false;
            // The code is compared case-insensitively by lowering both sides and only among
            // siblings under the same parent, so the same code may exist under different parents.
            BASE_ORGANIZATIONEntity checkEntity = service.FindEntity(x => x.F_ORGANIZATIONNO.ToLower().Equals(orgNo.ToLower()) && x.F_ParentId.Equals(parentId));
            // A match counts only if its F_Id is longer than one character; otherwise false is
            // returned.
            if (checkEntity != null && checkEntity.F_Id.Length > 1) rv = true;
            return rv;
        }

        /// <summary>
        /// 获取所有的公司
        /// </summary>
        /// <returns></returns>
        public List<BASE_ORGANIZATIONEntity> GetAllCompany()
        {
            var expression = ExtLinq.True<BASE_ORGANIZATIONEntity>();
            // Layer 3 is the depth that GetOrgInfo treats as a company.
            expression = expression.And(t => t.F_Layers == 3);
            return service.IQueryable(expression).OrderBy(t => t.F_SortCode).ToList();
        }

        /// <summary>
        /// 根据公司ID获取组织机构信息
        /// </summary>
        /// <param name="orgId"></param>
        /// <returns></returns>
        public OrgInfo GetOrgInfo(string orgId)
        {
            OrgInfo rv = new OrgInfo();
            // The recursive CTE starts at the given row and repeatedly joins each row to its
            // parent, returning the node plus all of its ancestors up to the root.
            string sqlStr = @"
                    with cte AS
                    ( 
                        select * from BASE_ORGANIZATION where F_ID=@orgId
                        union all 
                        select a.* from BASE_ORGANIZATION a,cte b WHERE a.f_id=b.F_ParentId
                    )
                    SELECT * from cte
               ";
            // A null id is sent as DBNull, and F_ID=NULL matches no row, so the result is an empty
            // OrgInfo.
            DbParameter[] parameters = new DbParameter[] { new SqlParameter("@orgId", (object)orgId ?? DBNull.Value) };
            List<BASE_ORGANIZATIONEntity> orgList = service.FindList(sqlStr, parameters);
            if(orgList!=null && orgList.Count > 0)
            {
                // Each ancestor fills the slot for its own layer; for a layer 4 department under
                // company C, stronghold S and organization O, the rows give F_CompanyId C,
                // F_StrongHoldId S and F_OrganizationId O. If two rows share a layer, the later
                // one wins.
                foreach(BASE_ORGANIZATIONEntity item in orgList)
                {
                    if(!string.IsNullOrEmpty(item.F_Id) && item.F_Layers!=null && item.F_Layers==1)
                    {
                        rv.F_OrganizationId = item.F_Id;
                    }

                    if (!string.IsNullOrEmpty(item.F_Id) && item.F_Layers != null && item.F_Layers == 2)
                    {
                        rv.F_StrongHoldId = item.F_Id;
                    }

                    if (!string.IsNullOrEmpty(item.F_Id) && item.F_Layers != null && item.F_Layers == 3)
                    {
                        rv.F_CompanyId = item.F_Id;
                    }
                }
            }
            return rv;
        }

        /// <summary>
        /// 根据组织ID获取其下所有机构
        /// </summary>
        /// <param name="orgId"></param>
        /// <returns></returns>
        public List<BASE_ORGANIZATIONEntity> GetOrgList(string orgId)
        {
            // Same CTE as GetOrgInfo but joined the other way, child to parent, so it returns the
            // given row and all of its descendants at every depth.
            string sqlStr = @"
                    with cte AS
                    ( 
                        select * from BASE_ORGANIZATION where F_ID=@orgId
                        union all 
                        select a.* from BASE_ORGANIZATION a,cte b WHERE a.F_ParentId=b.f_id
                    )
                    SELECT * from cte
               ";
            DbParameter[] parameters = new DbParameter[] { new SqlParameter("@orgId", (object)orgId ?? DBNull.Value) };
            return service.FindList(sqlStr, parameters);
        }

        /// <summary>
        /// 根据公司ID获取组织机构信息
        /// </summary>
        /// <param name="companyId"></param>
        /// <returns></returns>
        public CompanyModel GetCompanyInfoById(string companyId)
        {
            CompanyModel model = new CompanyModel();
            // The cache key is the company id with a fixed prefix; a hit returns the cached object
            // as is and no query is made.
            CompanyModel cacheModel = CacheFactory.Cache().GetCache<CompanyModel>("right_companydata_" + companyId);
            if (cacheModel == null)
            {
                model.F_CompanyId = companyId;
                BASE_ORGANIZATIONEntity entity = GetForm(companyId);
                if (entity != null)
                {
                    model.CompanyCode = entity.F_ORGANIZATIONNO;
                    model.CompanyName = entity.F_ORGANIZATIONNAME;
                    // Unlike GetOrgInfo this does not read F_Layers: the parent is taken as the
                    // stronghold and the grandparent as the organization, whatever their depth.
                    BASE_ORGANIZATIONEntity entity2 = GetForm(entity.F_ParentId);
                    if (entity2 != null)
                    {
                        model.F_StrongHoldId = entity2.F_Id;
                        model.StrongHoldCode = entity2.F_ORGANIZATIONNO;
                        model.StrongHoldName = entity2.F_ORGANIZATIONNAME;
                        BASE_ORGANIZATIONEntity entity3 = GetForm(entity2.F_ParentId);
                        if (entity3 != null)
                        {
                            model.F_OrganizationId = entity3.F_Id;
                            model.OrganizationCode = entity3.F_ORGANIZATIONNO;
                            model.OrganizationName = entity3.F_ORGANIZATIONNAME;
                        }
                    }
                    // The model is written to the cache for five minutes only when the company row
                    // exists; for an unknown id the caller gets a model with only F_CompanyId set,
                    // and the next call queries again.
                    CacheFactory.Cache().WriteCache(model, "right_companydata_" + companyId, DateTime.Now.AddMinutes(5));
                }
            }
            else
            {
                model = cacheModel;
            }
            return model;
        }
    }
}
