/*
 * Lists, reads, deletes and saves button records through a repository. SubmitForm chooses between
 * update and insert according to whether a key value is supplied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Right.Domain.Entity.SystemManage;
using Right.Domain.IRepository.SystemManage;
using Right.Repository.SystemManage;
using Right.Code;

namespace Right.Application.SystemManage
{
    public class BASE_BUTTONAPP
    {
        private IBASE_BUTTONRepository service = new BASE_BUTTONRepository();


        public List<BASE_BUTTONEntity> GetList(Pagination pagination, string keyword)
        {
            var expression = ExtLinq.True<BASE_BUTTONEntity>();
            if (!string.IsNullOrEmpty(keyword))
            {
                // Chaining And and then Or on the always-true seed yields (id contains keyword) or
                // (name contains keyword). Both sides are lower-cased so the match ignores case,
                // e.g. keyword "Add" matches a button id "add_user".
                expression = expression.And(t => t.BUTTONID.ToLower().Contains(keyword.ToLower()));
                expression = expression.Or(t => t.BUTTONNAME.ToLower().Contains(keyword.ToLower()));
            }
            // Paging is done by the repository's FindList using the supplied pagination object.
            return service.FindList(expression, pagination);

        }
        public List<BASE_BUTTONEntity> GetList()
        {
            return service.IQueryable().ToList();
        }
        public BASE_BUTTONEntity GetForm(string keyValue)
        {
            return service.FindEntity(keyValue);
        }
        public void DeleteForm(string keyValue)
        {
            service.Delete(t => t.F_Id == keyValue);
        }
        public void SubmitForm(BASE_BUTTONEntity btnEntity, string keyValue)
        {
            // A non-empty key means an existing record: Modify applies that key before Update. An
            // empty key makes Create prepare a new record before Insert.
            if (!string.IsNullOrEmpty(keyValue))
            {
                btnEntity.Modify(keyValue);
                service.Update(btnEntity);
            }
            else
            {
                btnEntity.Create();
                service.Insert(btnEntity);
            }
        }

    }
}
