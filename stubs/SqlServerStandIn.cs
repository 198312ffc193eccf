// Stand-in for SQL Server, which can't be had here: SQLite through EF6's SQLite provider.
// Right.Application stays written for SQL Server; only the tests and the example start this.
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace SqlServerStandIn
{
    /// <summary>
    /// Creates a fresh SQLite database from the schema file and points EF6 at it.
    /// </summary>
    public static class StandIn
    {
        private static string connectionString;

        /// <summary>
        /// Configures EF6 (once per process, before the first context) and creates the database
        /// file anew from the schema, whose batches are separated by GO lines.
        /// </summary>
        public static void Start(string databaseFile, string schemaFile)
        {
            if (connectionString == null)
            {
                DbConfiguration.SetConfiguration(new StandInConfiguration());
                SQLiteFunction.RegisterFunction(typeof(DateDiffFunction));
            }
            File.Delete(databaseFile);
            connectionString = "Data Source=" + databaseFile;
            using (var connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                foreach (string batch in Regex.Split(File.ReadAllText(schemaFile), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    if (!string.IsNullOrWhiteSpace(batch))
                    {
                        using (var command = new SQLiteCommand(batch, connection))
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        private class StandInConfiguration : DbConfiguration
        {
            public StandInConfiguration()
            {
                SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
                SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
                SetDefaultConnectionFactory(new ConnectionFactory());
                SetModelStore(new DateDiffModelStore());
            }
        }

        /// <summary>
        /// Every context, whatever its connection name, opens the current database file.
        /// </summary>
        private class ConnectionFactory : IDbConnectionFactory
        {
            public DbConnection CreateConnection(string nameOrConnectionString)
            {
                return new SQLiteConnection(connectionString);
            }
        }

        /// <summary>
        /// EF6 hands every model it builds to Save before compiling it: this adds SQL Server's
        /// built-in DATEDIFF, which SqlFunctions.DateDiff names, to the store model.
        /// </summary>
        private class DateDiffModelStore : DbModelStore
        {
            public override DbCompiledModel TryLoad(Type contextType)
            {
                return null;
            }

            public override XDocument TryGetEdmx(Type contextType)
            {
                return null;
            }

            public override void Save(Type contextType, DbModel model)
            {
                Func<PrimitiveTypeKind, EdmType> storeType = kind => model.ProviderManifest.GetStoreType(TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(kind))).EdmType;
                var payload = new EdmFunctionPayload
                {
                    IsBuiltIn = true,
                    IsComposable = true,
                    Parameters = new[]
                    {
                        FunctionParameter.Create("datepart", storeType(PrimitiveTypeKind.String), ParameterMode.In),
                        FunctionParameter.Create("startdate", storeType(PrimitiveTypeKind.DateTime), ParameterMode.In),
                        FunctionParameter.Create("enddate", storeType(PrimitiveTypeKind.DateTime), ParameterMode.In),
                    },
                    ReturnParameters = new[] { FunctionParameter.Create("ReturnValue", storeType(PrimitiveTypeKind.Int32), ParameterMode.ReturnValue) },
                };
                model.StoreModel.AddItem(EdmFunction.Create("DATEDIFF", "SqlServer", DataSpace.SSpace, payload, null));
            }
        }

        /// <summary>
        /// DATEDIFF(dd, start, end): the number of calendar-day boundaries from start to end.
        /// </summary>
        [SQLiteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
        private class DateDiffFunction : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[1] is DBNull || args[2] is DBNull)
                {
                    return DBNull.Value;
                }
                if (!Regex.IsMatch(args[0].ToString(), "^(dd|d|day)$", RegexOptions.IgnoreCase))
                {
                    throw new NotSupportedException("DATEDIFF datepart " + args[0]);
                }
                return (Convert.ToDateTime(args[2]).Date - Convert.ToDateTime(args[1]).Date).Days;
            }
        }
    }
}
