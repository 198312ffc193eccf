/*
 * Application service for function records. It builds LINQ filter expressions and runs them
 * against a function repository, and it also reads role-function, function-details and a
 * select-view repository. Each filter starts from ExtLinq.True and adds conditions with And/Or,
 * and an optional keyword matches either the function code or the name. Deletion first checks two
 * dependent repositories, and saving picks insert or update from the key.
 */
using Right.Application.App_GlobalResources;
using Right.Code;
using Right.Domain.Entity.RightManage;
using Right.Domain.IRepository.RightManage;
using Right.Repository.RightManage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Right.Application.RightManage
{
    public class BaseFunctionApp
    {
        /// <summary>
        /// Each BaseFunctionApp instance creates its own repository when it is constructed; every
        /// method except deletion checks and the view query goes through it.
        /// </summary>
        private IBase_FunctionNORepository service = new Base_FunctionNORepository();

        public List<Base_FunctionNOEntity> GetList(string keyword = "")
        {
            var expression = ExtLinq.True<Base_FunctionNOEntity>();
            if (!string.IsNullOrEmpty(keyword))
            {
                // A row matches the keyword when its code or its name contains it. The Or is added
                // right after the And so that the two form the keyword test before any other
                // filter is added.
                expression = expression.And(t => t.F_FunctionCode.Contains(keyword));
                expression = expression.Or(t => t.F_FunctionName.Contains(keyword));
            }
            // Results are ordered by code as a string, so "10" sorts before "9".
            return service.IQueryable(expression).OrderBy(t => t.F_FunctionCode).ToList();
        }

        public List<Base_FunctionNOEntity> GetListByProjectId(Pagination pagination, string projectId, string keyword = "", string fuctype = "", string modelid = "")
        {
            // A missing project returns an empty list without querying, and the pagination object
            // is left untouched.
            if (string.IsNullOrEmpty(projectId))
            {
                return new List<Base_FunctionNOEntity>();
            }
            var expression = ExtLinq.True<Base_FunctionNOEntity>();
            if (!string.IsNullOrEmpty(keyword))
            {
                expression = expression.And(t => t.F_FunctionCode.Contains(keyword));
                expression = expression.Or(t => t.F_FunctionName.Contains(keyword));
            }
            // The project filter is always applied here, unlike the keyword, type and module
            // filters, which are skipped when empty.
            expression = expression.And(t => t.F_ProjectId == projectId);
            if (!string.IsNullOrEmpty(fuctype))
            {
                expression = expression.And(t => t.F_Type == fuctype);
            }
            if (!string.IsNullOrEmpty(modelid))
            {
                expression = expression.And(t => t.F_ModelId == modelid);
            }
            return service.FindList(expression, pagination);
        }

        public List<Base_FunctionNOEntity> GetList()
        {
            // Unlike the keyword overload, this returns every row in no defined order.
            return service.IQueryable().ToList();
        }

        public Base_FunctionNOEntity GetForm(string keyValue)
        {
            return service.FindEntity(keyValue);
        }

        public void DeleteForm(string keyValue)
        {
            // Deletion is refused while any role-function link references this function; this
            // check runs before the details check.
            if (new Base_RoleFunctionNORepository().IQueryable().Where(x => x.F_FunctionId == keyValue).Any())
            {
                throw new Exception(Lang.Base_scsbczddxybydjsz);
            }
            // Deletion is also refused while function detail rows reference it. Each case throws
            // with its own localized message.
            if (new Base_FunctionDetailsRepository().IQueryable().Where(x => x.F_FunctionId == keyValue).Any())
            {
                throw new Exception(Lang.Base_scsbczddxybcdhanbd);
            }

            // The delete runs only after both checks pass, and it matches on F_Id.
            service.Delete(t => t.F_Id == keyValue);
        }

        public void SubmitForm(Base_FunctionNOEntity itemsEntity, string keyValue)
        {
            // A non-empty key means the entity is an existing record; Modify(keyValue) runs before
            // Update, and Create() runs before Insert.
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

        public List<Base_FunctionNOEntity> GetFunctionList(string compenyId, string roleid, string fuctype, string keyword = "")
        {
            var expression = ExtLinq.True<Base_FunctionNOEntity>();
            if (!string.IsNullOrEmpty(keyword))
            {
                expression = expression.And(t => t.F_FunctionCode.Contains(keyword));
                expression = expression.Or(t => t.F_FunctionName.Contains(keyword));
            }
            if (!string.IsNullOrEmpty(compenyId))
            {
                // The company filter is optional here, while GetListByProjectId always requires a
                // project.
                expression = expression.And(t => t.F_CompanyId == compenyId);
            }
            if (!string.IsNullOrEmpty(fuctype))
            {
                expression = expression.And(t => t.F_Type == fuctype);
            }
            // Only records whose status equals 1 are returned, whatever other filters apply.
            expression = expression.And(t => t.F_Status == 1);
            return service.IQueryable(expression).OrderBy(t => t.F_FunctionCode).ToList();
        }

        public bool CheckFucCodeExists(string projectId, string fucCode)
        {
            // Returns true if any record in the same project already has exactly this code; codes
            // in other projects are ignored.
            return service.IQueryable().Where(x => x.F_ProjectId == projectId && x.F_FunctionCode == fucCode).Any();
        }

        public List<V_FucPointSelectEntity> GetFucPointSelect(string projectId, string modelId, string f_type, string keyword = "")
        {
            if (string.IsNullOrEmpty(projectId))
            {
                return new List<V_FucPointSelectEntity>();
            }
            var expression = ExtLinq.True<V_FucPointSelectEntity>();
            if (!string.IsNullOrEmpty(keyword))
            {
                expression = expression.And(t => t.F_FunctionCode.Contains(keyword));
                expression = expression.Or(t => t.F_FunctionName.Contains(keyword));
            }
            expression = expression.And(t => t.F_ProjectId == projectId);
            if (!string.IsNullOrEmpty(modelId))
            {
                expression = expression.And(t => t.F_ModelId == modelId);
            }
            if (!string.IsNullOrEmpty(f_type))
            {
                expression = expression.And(t => t.F_Type == f_type);
            }
            // Uses the same filters as GetListByProjectId, but reads the select view, returns
            // every match without paging and orders by code.
            return (new V_FucPointSelectRepository()).IQueryable(expression).OrderBy(t => t.F_FunctionCode).ToList();
        }

        public bool CheckRelationFunciton(string moduleId)
        {
            bool flag = false;
            Base_FunctionNOEntity baseFunctionEntity = service.FindEntity(x => x.F_ModelId.Equals(moduleId));
            // With the id "ab" (length 2) the result is true; if no record uses the module, the
            // result is false.
            if (baseFunctionEntity != null && baseFunctionEntity.F_Id.Length > 1)
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// Function codes are numbers: a longer code ranks higher, so "10" ranks above "9". The
        /// returned entity has the highest code, or null if the module is empty.
        /// </summary>
        public Base_FunctionNOEntity GetMaxCodeInModel(string modelId)
        {
            var expression = ExtLinq.True<Base_FunctionNOEntity>();
            expression = expression.And(t => t.F_ModelId == modelId);
            // Ordering by length first and then by the string gives the numeric maximum. For the
            // codes "9", "10" and "11", the longer codes win and "11" beats "10" as a string.
            return service.IQueryable(expression).OrderByDescending(x => x.F_FunctionCode.Length).ThenByDescending(x => x.F_FunctionCode).FirstOrDefault();
        }
    }
}
