/*
 * Reads and changes role records through a repository created with each instance. Filters start
 * from ExtLinq.True and are narrowed with And and Or before being passed to the repository's
 * IQueryable. Listing, lookup, code checks and saving each make a single repository call. Role
 * deletion instead opens its own transaction through RepositoryBase, so the role, its
 * function-number rows and its user links are removed together in one commit.
 */
using Right.Code;
using Right.Data;
using Right.Domain.Entity.RightManage;
using Right.Domain.IRepository.RightManage;
using Right.Repository.RightManage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Right.Application.RightManage
{
    public class Base_RoleApp
    {
        /// <summary>
        /// Each Base_RoleApp gets its own repository object; DeleteForm does not use it and works
        /// on a separate transaction instead.
        /// </summary>
        private IBase_RolePepository service = new Base_RolePepository();

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="companyId"></param>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public List<Base_RoleEntity> GetList(string companyId, string keyword = "")
        {
            // Starting from True means that when the keyword and companyId are both empty, nothing
            // is added and every role is returned, sorted by F_RoleCode.
            var expression = ExtLinq.True<Base_RoleEntity>();
            if (!string.IsNullOrEmpty(keyword))
            {
                expression = expression.And(t => t.F_RoleCode.Contains(keyword));
                // The name test is joined with Or right after the code test and before the company
                // test. A role therefore matches the keyword when either its code or its name
                // contains it, and the company condition then applies to that combined test.
                expression = expression.Or(t => t.F_RoleName.Contains(keyword));
            }
            if (!string.IsNullOrEmpty(companyId))
            {
                expression = expression.And(t => t.F_CompanyId == companyId);
            }
            return service.IQueryable(expression).OrderBy(t => t.F_RoleCode).ToList();
        }
        /// <summary>
        /// 组织机构角色
        /// </summary>
        /// <returns></returns>
        public List<Base_RoleEntity> GetList()
        {
            return service.IQueryable().ToList();
        }
        /// <summary>
        /// 表单
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public Base_RoleEntity GetForm(string keyValue)
        {
            return service.FindEntity(keyValue);
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="keyValue"></param>
        public bool DeleteForm(string keyValue, out string msg)
        {
            msg = string.Empty;
            //开启事务
            var db = new RepositoryBase().BeginTrans();
            try
            {
                var roleEntity = db.IQueryable<Base_RoleEntity>().Where(x => x.F_Id == keyValue).FirstOrDefault();
                if (roleEntity == null)
                {
                    msg = "数据异常！";
                    return false;
                }
                // The role's function-number rows and user-role links are deleted before the role
                // itself, all within the same transaction.
                var roleFuncNOList = db.IQueryable<Base_RoleFunctionNOEntity>().Where(x => x.F_RoleId == keyValue).ToList();
                foreach (var funcNo in roleFuncNOList)
                {
                    db.Delete(funcNo);
                }
                var roleUserList = db.IQueryable<Base_UserRoleEntity>().Where(x => x.F_RId == keyValue).ToList();
                foreach (var roleUser in roleUserList)
                {
                    db.Delete(roleUser);
                }

                db.Delete(roleEntity);
                db.Commit();
                return true;
            }
            catch (Exception ex)
            {
                msg = "保存发生异常：" + ex.ToString();
                return false;
            }
            finally
            {
                if (db!=null)
                {
                    db.Dispose();
                }
            }
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="itemsEntity">实体对象</param>
        /// <param name="keyValue">主键</param>
        public void SubmitForm(Base_RoleEntity itemsEntity, string keyValue)
        {
            // A non-empty keyValue means an edit through Modify and Update; an empty or null
            // keyValue means a new role through Create and Insert.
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
        /// 检查角色是否已存在
        /// </summary>
        /// <param name="roleCode">编码</param>
        /// <returns></returns>
        public bool CheckRoleCode(string roleCode)
        {
            // Matches the exact code across all companies, not only within one company.
            return service.IQueryable().Any(x => x.F_RoleCode == roleCode);
        }
        /// <summary>
        /// 机构下其他角色
        /// </summary>
        /// <param name="companyId">机构</param>
        /// <param name="excludeId">排除的主键</param>
        public List<Base_RoleEntity> GetOtherRoleList(string companyId, string excludeId)
        {
            var expression = ExtLinq.True<Base_RoleEntity>();
            if (!string.IsNullOrEmpty(companyId))
            {
                expression = expression.And(t => t.F_CompanyId == companyId);
            }
            if (!string.IsNullOrEmpty(excludeId))
            {
                expression = expression.And(t => t.F_Id != excludeId);
            }
            // The active-status test is added even when both other filters are empty, so only
            // roles with F_Status 1 are ever returned.
            expression = expression.And(t => t.F_Status == 1);
            return service.IQueryable(expression).OrderBy(t => t.F_RoleCode).ToList();
        }
    }
}
