/*
 * Reads system dictionary entries through a repository, filtering by group code and language and
 * ordering by sort code. Optional filters are AND-ed onto an always-true predicate, so a blank
 * argument adds no condition. GetSysCodeByGroupCode puts a shared cache in front of the
 * single-argument GetList. On a cache miss it loads the whole group from the repository and caches
 * it for five minutes, then narrows the rows to the current thread culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Right.Domain.Entity.RightManage;
using Right.Domain.IRepository.RightManage;
using Right.Repository.RightManage;
using Right.Code;

namespace Right.Application.RightManage
{
    public class V_SysCodeInfoApp
    {
        private IV_SysCodeInfoRepository service = new V_SysCodeInfoRepository();

        /// <summary>
        /// A blank groupCode or language adds no condition; with both blank, every row is returned
        /// in sort-code order.
        /// </summary>
        public List<V_SysCodeInfoEntity> GetList(string groupCode="",string language="")
        {
            var expression = ExtLinq.True<V_SysCodeInfoEntity>();
            if (!string.IsNullOrEmpty(groupCode))
            {
                expression = expression.And(t => t.F_SysGroupCode == groupCode);
            }
            if (!string.IsNullOrEmpty(language))
            {
                expression = expression.And(t => t.F_LuanguageId == language);
            }
            return service.IQueryable(expression).OrderBy(t => t.F_SortCode).ToList();
        }

        /// <summary>
        /// 获取系统字典值
        /// </summary>
        /// <returns>返回列表数据</returns>
        public List<V_SysCodeInfoEntity> GetList()
        {
            return service.IQueryable().ToList();
        }

        /// <summary>
        /// 根据编码获取系统字典
        /// </summary>
        /// <param name="groupCode">编码 SystemCode.SEX ...</param>
        /// <returns>列表数据</returns>
        public List<V_SysCodeInfoEntity> GetList(string groupCode)
        {
            var expression = ExtLinq.True<V_SysCodeInfoEntity>();
            if (!string.IsNullOrEmpty(groupCode))
            {
                expression = expression.And(t => t.F_SysGroupCode == groupCode);
            }
            return service.IQueryable(expression).OrderBy(t => t.F_SortCode).ToList();
        }

        public List<V_SysCodeInfoEntity> GetSysCodeByGroupCode(string groupCode)
        {
            List<V_SysCodeInfoEntity> codeInfo = new List<V_SysCodeInfoEntity>();

            // The cache key embeds the group code, so each group is cached and expires separately.
            var entitys = CacheFactory.Cache().GetCache<List<V_SysCodeInfoEntity>>("right_syscodedata_" + groupCode);
            if (entitys == null)
            {
                var logDBData = GetList(groupCode);
                // An empty result is not written to the cache, so a group with no rows is queried
                // from the repository again on every call.
                if (logDBData != null && logDBData.Any())
                {
                    codeInfo = logDBData;
                    CacheFactory.Cache().WriteCache(logDBData, "right_syscodedata_" + groupCode, DateTime.Now.AddMinutes(5));
                }
            }
            else
            {
                codeInfo = entitys;
            }
            string sysLang = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            // Both sides are upper-cased so the comparison ignores case, e.g. a culture named
            // en-US matches a row with EN-US. Cached rows hold every language of the group, so
            // this filter runs on hits and misses alike.
            return codeInfo.Where(x => x.F_LuanguageId.ToUpper() == sysLang.ToUpper()).ToList();
        }
    }
}
