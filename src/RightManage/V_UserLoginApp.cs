/*
 * Looks up login view rows, ordered by user id. It AND-s an equality condition onto an always-true
 * predicate for each non-blank user number, organization number and password.
 */
using System.Collections.Generic;
using System.Linq;
using Right.Domain.Entity.RightManage;
using Right.Domain.IRepository.RightManage;
using Right.Repository.RightManage;
using Right.Code;

namespace Right.Application.RightManage
{
    public class V_UserLoginApp
    {
        private IV_UserLoginRepository service = new V_UserLoginRepository();

        public List<V_UserLoginEntity> GetList(string userno = "",string password="",string companyno="",string projectno="",string language="")
        {
            var expression = ExtLinq.True<V_UserLoginEntity>();
            if (!string.IsNullOrEmpty(userno))
            {
                expression = expression.And(t => t.F_UserId == userno);
            }
            if (!string.IsNullOrEmpty(companyno))
            {
                expression = expression.And(t => t.F_ORGANIZATIONNO == companyno);
            }
            if (!string.IsNullOrEmpty(password))
            {
                expression = expression.And(t => t.F_PassWord == password);
            }
            // With every filtering argument blank, the expression stays always-true and all login
            // rows are returned.
            return service.IQueryable(expression).OrderBy(t => t.F_UserId).ToList();
        }
    }
}
