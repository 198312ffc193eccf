/*
 * Builds the EF model by convention: every concrete class in a Right.Domain.Entity.* namespace of
 * this context's assembly becomes an entity keyed on F_Id.
 */
using System.Data.Entity;
using System.Linq;

namespace Right.Data
{
    /// <summary>
    /// 数据上下文：连接取调用方配置中名为 RightDbContext 的连接字符串；
    /// 表由 Schema.sql 建立，实体映射到与类名同名（去掉 Entity 后缀）的表或视图
    /// </summary>
    public class RightDbContext : DbContext
    {
        static RightDbContext()
        {
            // A null initializer stops EF from creating or checking the database, so the tables
            // must already exist.
            Database.SetInitializer<RightDbContext>(null);
        }

        public RightDbContext()
            : base("RightDbContext")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            foreach (var type in GetType().Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.Namespace != null && t.Namespace.StartsWith("Right.Domain.Entity.")))
            {
                modelBuilder.RegisterEntityType(type);
            }
            // Base_UserEntity maps to Base_User, while Base_AuditLog keeps its name.
            modelBuilder.Types().Configure(c => c.ToTable(c.ClrType.Name.EndsWith("Entity") ? c.ClrType.Name.Substring(0, c.ClrType.Name.Length - 6) : c.ClrType.Name));
            modelBuilder.Properties().Where(p => p.Name == "F_Id").Configure(p => p.IsKey());
        }
    }
}
