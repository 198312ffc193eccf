/*
 * Reads the code-name configuration table through a repository created with each instance.
 */
using Right.Code;
using Right.Domain.Entity.RightManage;
using Right.Domain.Entity.SystemOrganize;
using Right.Domain.ViewModel;
using Right.Domain.IRepository.RightManage;
using Right.Repository.RightManage;
using System.Collections.Generic;
using System.Linq;

namespace Right.Application.RightManage
{
    public class Base_SysCodeNameApp
    {
        private IBase_SysCodeNameRepository service = new Base_SysCodeNameRepository();//数据接口

        /// <summary>
        /// 查询编码名称配置表
        /// </summary>
        /// <param name="cookieName">名称</param>
        /// <returns>编码名称配置表</returns>
        public List<Base_SysCodeNameEntity> GetList(string cookieName)
        {
            // Returns every row of the table; no filter is applied to the query.
            return this.service.IQueryable().ToList();
        }
    }
}
