/*
 * Lists, loads, saves and deletes project rows through a repository created per instance, with
 * paged keyword and company filtering for lists. Deletion is blocked while a model still refers to
 * the project, and a separate check tells whether a project code is already in use.
 */
using Right.Domain.Entity.RightManage;
using Right.Domain.IRepository.RightManage;
using Right.Repository.RightManage;
using System;
using System.Collections.Generic;
using System.Linq;
using Right.Code;
using System.Linq.Expressions;

namespace Right.Application.RightManage
{
    public class Base_ProjectApp
    {
        private IBase_ProjectRepository service = new Base_ProjectRepository();
        /// <summary>
        /// Keyword matches code or name, an optional company id narrows the set, and paging is left
        /// to the repository through the Pagination argument.
        /// </summary>
        public List<Base_ProjectEntity> GetList(Pagination pagination, string companyId, string keyword = "")
        {
            var expression = ExtLinq.True<Base_ProjectEntity>();
            if (!string.IsNullOrEmpty(keyword))
            {
                expression = expression.And(t => t.F_ProjectCode.Contains(keyword));
                expression = expression.Or(t => t.F_ProjectName.Contains(keyword));
            }
            if (!string.IsNullOrEmpty(companyId))
            {
                expression = expression.And(t => t.F_CompanyId == companyId);
            }
            return service.FindList(expression, pagination);
        }
        public List<Base_ProjectEntity> GetList()
        {
            return service.IQueryable().ToList();
        }
        public Base_ProjectEntity GetForm(string keyValue)
        {
            return service.FindEntity(keyValue);
        }
        public void DeleteForm(string keyValue)
        {
            // A new Base_ModelApp is created on each call; if it reports any model linked to this
            // project, a localized exception is thrown and nothing is deleted.
            if (new Base_ModelApp().CheckModelInProject(keyValue))
            {
                throw new Exception(App_GlobalResources.Lang.Base_scsbczddxybyy);
            }

            service.Delete(t => t.F_Id == keyValue);
        }
        public void SubmitForm(Base_ProjectEntity itemsEntity, string keyValue)
        {
            // An empty key inserts a new project after Create, while a non-empty key calls Modify
            // and updates the existing row.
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
        /// 判断项目编码是否重复
        /// </summary>
        /// <param name="projectCode"></param>
        /// <returns></returns>
        public bool CheckProjectCodeExists(string projectCode)
        {
            // Checks all projects with an exact equality test, not limited to one company or
            // parent, so a project's own saved code also counts as existing.
            return service.IQueryable().Where(x => x.F_ProjectCode == projectCode).Any();
        }
    }
}
