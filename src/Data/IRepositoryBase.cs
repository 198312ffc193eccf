/*
 * Sets the per-entity data contract: writes return saved row counts, finds give null on no match,
 * IQueryable results stay composable, and FindList takes raw SQL or a paged predicate.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using Right.Code;

namespace Right.Data
{
    /// <summary>
    /// 仓储接口
    /// </summary>
    public interface IRepositoryBase<TEntity> where TEntity : class
    {
        int Insert(TEntity entity);
        /// <summary>
        /// Only non-null properties are written, so Update cannot set a column to null.
        /// </summary>
        int Update(TEntity entity);
        int Delete(Expression<Func<TEntity, bool>> predicate);
        TEntity FindEntity(object keyValue);
        TEntity FindEntity(Expression<Func<TEntity, bool>> predicate);
        IQueryable<TEntity> IQueryable();
        IQueryable<TEntity> IQueryable(Expression<Func<TEntity, bool>> predicate);
        List<TEntity> FindList(string strSql, DbParameter[] dbParameter);
        List<TEntity> FindList(Expression<Func<TEntity, bool>> predicate, Pagination pagination);
    }
}
