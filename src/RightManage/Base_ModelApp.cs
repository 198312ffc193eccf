/*
 * Reads, saves and deletes module records through one repository instance, filtering by keyword,
 * company, project or the current user. Saving first resolves F_OrganizationId, F_StrongHoldId and
 * F_CompanyId from a company id through the organisation app and copies them onto the entity. It
 * then updates or inserts depending on whether an id is given. A duplicate-code check and a guard
 * against deleting records that still have children support the form workflow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Right.Domain.Entity.RightManage;
using Right.Repository.RightManage;
using Right.Domain.IRepository.RightManage;
using Right.Code;
using Right.Code.Right;
using System.Linq.Expressions;
using Right.Application.App_GlobalResources;

namespace Right.Application.RightManage
{
    public class Base_ModelApp
    {
        private IBase_ModelRepository funService = new Base_ModelRepository();


        /// <summary>
        /// Every query and write in this class goes through this field.
        /// </summary>
        private IBase_ModelRepository service = new Base_ModelRepository();

        /// <summary>
        /// Only SubmitForm uses this, to look up organisation fields for a company id.
        /// </summary>
        private BASE_ORGANIZATIONApp orgApp = new BASE_ORGANIZATIONApp();

        /// <summary>
        /// 获取菜单列表
        /// </summary>
        /// <param name="kewword"></param>
        /// <returns></returns>
        public List<Base_ModelEntity> GetList(string kewword, string companyId = "")
        {
            var expression = ExtLinq.True<Base_ModelEntity>();
            if (!string.IsNullOrEmpty(kewword))
            {
                // Unlike the audit log search, no lowercasing is applied to this keyword match.
                expression = expression.And(t => t.F_ModelCode.Contains(kewword));
                expression = expression.Or(t => t.F_ModelName.Contains(kewword));
            }
            if (!string.IsNullOrEmpty(companyId))
            {
                expression = expression.And(t => t.F_CompanyId == companyId);
            }
            // Results are ordered by company, then project, then sort code.
            return service.IQueryable(expression).OrderBy(t => t.F_CompanyId).ThenBy(t => t.F_ProjectId).ThenBy(t => t.F_SortCode).ToList();
        }
        public Base_ModelEntity GetForm(string keyValue)
        {
            return service.FindEntity(keyValue);
        }
        public List<Base_ModelEntity> GetModelList()
        {
            var expression = ExtLinq.True<Base_ModelEntity>();
            // The user code is lowercased before the comparison, so any casing of admin skips the
            // company condition and returns every module.
            if (!OperatorProvider.Provider.GetCurrent().UserCode.ToLower().Equals("admin"))
            {
                expression = expression.And(t => t.F_CompanyId == "");
            }
            return service.IQueryable(expression).OrderBy(t => t.F_SortCode).ToList();
        }
        public List<Base_ModelEntity> GetModelListByProject(string projectId)
        {
            // A null or empty project id returns an empty list without querying.
            if (string.IsNullOrEmpty(projectId))
            {
                return new List<Base_ModelEntity>();
            }
            var expression = ExtLinq.True<Base_ModelEntity>();
            expression = expression.And(t => t.F_ProjectId == projectId);
            return service.IQueryable(expression).OrderBy(t => t.F_SortCode).ToList();
        }
        public bool CheckModelInProject(string projectId)
        {
            var expression = ExtLinq.True<Base_ModelEntity>();
            // Modules belong to a project through F_ProjectId, as in GetModelListByProject.
            expression = expression.And(t => t.F_ProjectId == projectId);
            // Any returns true as soon as one module matches. This method has no empty-id guard,
            // unlike GetModelListByProject.
            return service.IQueryable(expression).Any();
        }
        /// <summary>
        /// 提交表单
        /// </summary>
        /// <param name="itemsEntity"></param>
        /// <returns></returns>
        public void SubmitForm(Base_ModelEntity itemsEntity, string F_Id, string companyId)
        {
            // The lookup happens before either branch because both branches copy the same three
            // fields from it. Those fields overwrite whatever the caller set on the entity.
            OrgInfo orgItems = orgApp.GetOrgInfo(companyId);
            // A non-empty F_Id marks an existing record: Modify receives that id and Update
            // follows. Otherwise Create prepares a new record for Insert.
            if (!string.IsNullOrEmpty(F_Id))
            {
                itemsEntity.Modify(F_Id);
                itemsEntity.F_OrganizationId = orgItems.F_OrganizationId;
                itemsEntity.F_StrongHoldId = orgItems.F_StrongHoldId;
                itemsEntity.F_CompanyId = orgItems.F_CompanyId;
                service.Update(itemsEntity);
            }
            else
            {
                itemsEntity.Create();
                itemsEntity.F_OrganizationId = orgItems.F_OrganizationId;
                itemsEntity.F_StrongHoldId = orgItems.F_StrongHoldId;
                itemsEntity.F_CompanyId = orgItems.F_CompanyId;
                service.Insert(itemsEntity);
            }
        }

        /// <summary>
        /// 判断编号是否重复
        /// </summary>
        /// <param name="moduleNO"></param>
        /// <returns></returns>
        public bool CheckExistsNo(string companyId, string moduleNO)
        {
            bool blResult = false;
            // The code is matched case-insensitively but the company id exactly, so the same code
            // can exist under different companies.
            Base_ModelEntity itemsEntity = service.FindEntity(x => x.F_CompanyId.Equals(companyId) && x.F_ModelCode.ToLower().Equals(moduleNO.ToLower()));
            // A match also needs an F_Id longer than one character. For example, a found record
            // whose id has length 1 still yields false.
            if (itemsEntity != null && itemsEntity.F_Id.Length > 1)
            {
                blResult = true;
            }
            return blResult;
        }

        /// <summary>
        /// 删除表单
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public void DeleteForm(string keyValue)
        {
            // Any record whose F_ParentId equals keyValue blocks deletion with a localized error,
            // so child records must be removed first.
            if (service.IQueryable().Count(t => t.F_ParentId.Equals(keyValue)) > 0)
            {
                throw new Exception(Lang.Base_Org_Scsbczddxbhxjsj);
            }
            service.Delete(t => t.F_Id == keyValue);
        }
    }
}
