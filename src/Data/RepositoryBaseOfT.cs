/*
 * Implements IRepositoryBase over one EF context per instance: Insert and Update save at once and
 * then detach, finds and queries run untracked, Delete loads and then removes matches, and
 * FindList runs raw SQL or builds a counted, sorted page.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;
using Right.Code;

namespace Right.Data
{
    /// <summary>
    /// 仓储实现：读取不跟踪实体，写入后即分离，所以同一仓储先读后改不会与已跟踪的实体冲突
    /// </summary>
    public class RepositoryBase<TEntity> : IRepositoryBase<TEntity> where TEntity : class
    {
        private RightDbContext dbcontext = new RightDbContext();

        public int Insert(TEntity entity)
        {
            dbcontext.Entry(entity).State = EntityState.Added;
            return Save(entity);
        }

        /// <summary>
        /// 只更新实体中不为空的列
        /// </summary>
        public int Update(TEntity entity)
        {
            dbcontext.Set<TEntity>().Attach(entity);
            DbEntityEntry<TEntity> entry = dbcontext.Entry(entity);
            foreach (string name in entry.CurrentValues.PropertyNames)
            {
                // The key only picks the row, and nulls are skipped: F_Id plus F_UserName = Bob
                // updates that one column, while an entity with only F_Id set writes nothing and
                // returns 0.
                if (name != "F_Id" && entry.CurrentValues[name] != null)
                {
                    entry.Property(name).IsModified = true;
                }
            }
            return Save(entity);
        }

        public int Delete(Expression<Func<TEntity, bool>> predicate)
        {
            // Loads the matches, then SaveChanges deletes them and returns their count; no match
            // returns 0.
            dbcontext.Set<TEntity>().RemoveRange(dbcontext.Set<TEntity>().Where(predicate));
            return dbcontext.SaveChanges();
        }

        public TEntity FindEntity(object keyValue)
        {
            TEntity entity = dbcontext.Set<TEntity>().Find(keyValue);
            if (entity != null)
            {
                // Find starts tracking the row; detaching it lets a later Update or Insert of the
                // same key attach.
                dbcontext.Entry(entity).State = EntityState.Detached;
            }
            return entity;
        }

        public TEntity FindEntity(Expression<Func<TEntity, bool>> predicate)
        {
            return IQueryable().FirstOrDefault(predicate);
        }

        public IQueryable<TEntity> IQueryable()
        {
            return dbcontext.Set<TEntity>().AsNoTracking();
        }

        public IQueryable<TEntity> IQueryable(Expression<Func<TEntity, bool>> predicate)
        {
            return IQueryable().Where(predicate);
        }

        /// <summary>
        /// 执行 SQL；参数按名称和值复制为当前连接自己的参数类型
        /// </summary>
        public List<TEntity> FindList(string strSql, DbParameter[] dbParameter)
        {
            using (DbCommand command = dbcontext.Database.Connection.CreateCommand())
            {
                // Copies only the name and value into this connection's own parameter type, so any
                // DbParameter subtype works; type, size and direction are dropped.
                object[] parameters = dbParameter.Select(p =>
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = p.ParameterName;
                    parameter.Value = p.Value;
                    return parameter;
                }).ToArray();
                return dbcontext.Database.SqlQuery<TEntity>(strSql, parameters).ToList();
            }
        }

        /// <summary>
        /// 按 pagination 的排序列（逗号分隔）和排序方式排序，写入总记录数，返回当前页
        /// </summary>
        public List<TEntity> FindList(Expression<Func<TEntity, bool>> predicate, Pagination pagination)
        {
            IQueryable<TEntity> query = IQueryable(predicate);
            // Counted before sorting and paging, so records holds the full total.
            pagination.records = query.Count();
            // Anything but desc, in any case and including null, sorts ascending.
            bool isAsc = !"desc".Equals(pagination.sord, StringComparison.OrdinalIgnoreCase);
            string method = isAsc ? "OrderBy" : "OrderByDescending";
            ParameterExpression parameter = Expression.Parameter(typeof(TEntity), "t");
            // An empty sidx falls back to F_Id, so Skip always follows an OrderBy, as EF requires.
            foreach (string column in (string.IsNullOrEmpty(pagination.sidx) ? "F_Id" : pagination.sidx).Split(','))
            {
                MemberExpression property = Expression.Property(parameter, column.Trim());
                // Calls Queryable.OrderBy or ThenBy with the column's own type as the key; sidx
                // "F_SortCode, F_Id" with sord DESC gives
                // OrderByDescending(F_SortCode).ThenByDescending(F_Id).
                query = query.Provider.CreateQuery<TEntity>(Expression.Call(typeof(Queryable), method, new[] { typeof(TEntity), property.Type }, query.Expression, Expression.Quote(Expression.Lambda(property, parameter))));
                method = isAsc ? "ThenBy" : "ThenByDescending";
            }
            // Page 3 with rows 20 skips 40 rows and takes 20.
            return query.Skip((pagination.page - 1) * pagination.rows).Take(pagination.rows).ToList();
        }

        private int Save(TEntity entity)
        {
            try
            {
                return dbcontext.SaveChanges();
            }
            finally
            {
                // Detaching even when SaveChanges throws keeps a failed entity from being retried
                // by the next save.
                dbcontext.Entry(entity).State = EntityState.Detached;
            }
        }
    }
}
