/*
 * Unlike RepositoryBase<TEntity>, entities stay tracked until Commit, so several marks go out in
 * one SaveChanges; use it in a using block so that Dispose always ends the transaction and the
 * context.
 */
using System;
using System.Data.Entity;
using System.Linq;

namespace Right.Data
{
    /// <summary>
    /// 工作单元：BeginTrans 开启事务，Insert/Delete 只登记，Commit 时一次写入；未 Commit 就 Dispose 则不写入
    /// </summary>
    public class RepositoryBase : IDisposable
    {
        private RightDbContext dbcontext = new RightDbContext();
        private DbContextTransaction dbTransaction;

        public RepositoryBase BeginTrans()
        {
            dbTransaction = dbcontext.Database.BeginTransaction();
            // Returning this allows using (var db = new RepositoryBase().BeginTrans()).
            return this;
        }

        public IQueryable<TEntity> IQueryable<TEntity>() where TEntity : class
        {
            return dbcontext.Set<TEntity>();
        }

        public void Insert<TEntity>(TEntity entity) where TEntity : class
        {
            dbcontext.Entry(entity).State = EntityState.Added;
        }

        public void Delete<TEntity>(TEntity entity) where TEntity : class
        {
            dbcontext.Entry(entity).State = EntityState.Deleted;
        }

        public int Commit()
        {
            int count = dbcontext.SaveChanges();
            // Reached only if SaveChanges succeeds; without BeginTrans, SaveChanges still writes
            // atomically on its own.
            dbTransaction?.Commit();
            return count;
        }

        public void Dispose()
        {
            dbTransaction?.Dispose();
            dbcontext.Dispose();
        }
    }
}
