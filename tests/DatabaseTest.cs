using System;
using System.IO;
using System.Runtime.CompilerServices;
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
    }
}
