/*
 * Lists, adds and deletes role function-number records through a repository created with each
 * instance. Each method makes one repository call, and AddRoleFunction calls Create on the entity
 * before inserting it.
 */
using Right.Code;
using Right.Domain.Entity.RightManage;
using Right.Domain.IRepository.RightManage;
using Right.Repository.RightManage;
using System.Collections.Generic;
using System.Linq;

namespace Right.Application.RightManage
{
    public class Base_RoleFunctionNOApp
    {
        private IBase_RoleFunctionNORepository service = new Base_RoleFunctionNORepository();
        /// <summary>
        /// 列表
        /// </summary>
        /// <returns></returns>
        public List<Base_RoleFunctionNOEntity> GetList()
        {
            return this.service.IQueryable().ToList();
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="keyValue"></param>
        public void DeleteForm(string keyValue)
        {
            // Removes rows by F_Id, the record's own key, not by role.
            service.Delete(t => t.F_Id == keyValue);
        }
        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="itemsEntity">实体对象</param>
        public void AddRoleFunction(Base_RoleFunctionNOEntity itemsEntity)
        {
            itemsEntity.Create();
            service.Insert(itemsEntity);
        }

        public List<Base_RoleFunctionNOEntity> GetListByRoleId(string roleId)
        {
            var expression = ExtLinq.True<Base_RoleFunctionNOEntity>();
            // An empty or null roleId adds no condition, so every record of every role is
            // returned.
            if (!string.IsNullOrEmpty(roleId))
            {
                expression = expression.And(t => t.F_RoleId==roleId);
            }
            return service.IQueryable(expression).ToList();
        }
    }
}
