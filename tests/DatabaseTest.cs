using System;
using System.IO;
using System.Runtime.CompilerServices;
using Right.Application.RightManage;
using Right.Domain.Entity.RightManage;
using SqlServerStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Right.Application.Tests
{
    /// <summary>
    /// Each test starts on a fresh stand-in database made from the library's schema.
    /// </summary>
    public abstract class DatabaseTest
    {
        private static readonly string DatabaseFile = Path.Combine(Path.GetTempPath(), "right-application-tests.db");

        /// <summary>
        /// EF6 takes its configuration before the first context, which a test's field initializers may make.
        /// </summary>
        [ModuleInitializer]
        internal static void Start()
        {
            StandIn.Start(DatabaseFile, Path.Combine(AppContext.BaseDirectory, "Schema.sql"));
        }

        protected DatabaseTest()
        {
            Start();
        }

        /// <summary>
        /// Makes units O1 (organisation), O2 (stronghold under it) and O3 (company under that); returns their ids.
        /// </summary>
        protected static string[] AddCompany()
        {
            var app = new BASE_ORGANIZATIONApp();
            var ids = new string[3];
            string parentId = "0";
            for (int layer = 1; layer <= 3; layer++)
            {
                var unit = new BASE_ORGANIZATIONEntity { F_ORGANIZATIONNO = "O" + layer, F_ORGANIZATIONNAME = "Unit " + layer, F_Layers = layer, F_ParentId = parentId };
                app.SubmitForm(unit, "");
                ids[layer - 1] = parentId = unit.F_Id;
            }
            return ids;
        }
    }
}
