/*
 * Tests that SqliteDBHelper uses and records the factory's connection, falls back to the config
 * file's defaultConnection, throws without either, records settings once, and reads TEXT-stored
 * values back as typed ones.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace VelraTro.DataAccess.Sqlite.Tests
{
    /// <summary>
    /// One class, so that the config file changes run one at a time.
    /// </summary>
    public class SqliteDBHelperTests
    {
        public record Row(Guid G, DateTime D, DateTimeOffset O, TimeSpan T);

        private class Factory : IConnectionFactory
        {
            /// <summary>
            /// Each instance points at a new empty temp file, so every context gets its own
            /// database.
            /// </summary>
            public string Value = "Data Source=" + Path.GetTempFileName();

            /// <summary>
            /// The name joins provider and access, so provider System.Data.Sqlite with access write
            /// gives System.Data.Sqlite/write, as the first test expects.
            /// </summary>
            public ConnectionStringSettings GetConnection(string providerName, string access) => new ConnectionStringSettings(providerName + "/" + access, Value, providerName);
        }

        /// <summary>
        /// Registers the given context, null included, as the singleton IDataAccessContext, so the
        /// helper is built over exactly that context.
        /// </summary>
        private static SqliteDBHelper Build(IDataAccessContext context) =>
            new ServiceCollection().AddLogging().AddSingleton(_ => context).AddTransient<SqliteDBHelper>().BuildServiceProvider().GetRequiredService<SqliteDBHelper>();

        /// <summary>
        /// Leaves only defaultConnection in the exe config, or nothing when value is null, and
        /// refreshes the section so ConfigurationManager rereads the saved file.
        /// </summary>
        private static void SetDefault(string value)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.ConnectionStrings.ConnectionStrings.Clear();
            if (value != null) { config.ConnectionStrings.ConnectionStrings.Add(new ConnectionStringSettings("defaultConnection", value)); }
            config.Save();
            ConfigurationManager.RefreshSection("connectionStrings");
        }

        [Fact]
        public void UsesTheFactorysConnection()
        {
            SetDefault(null);
            var context = new DataAccessContext { Factory = new Factory(), Access = "write" };
            SqliteDBHelper helper = Build(context);
            helper.Execute("CREATE TABLE t (v INTEGER)");
            Assert.Equal(1, helper.Execute("INSERT INTO t VALUES (@v)", new { v = 7 }));
            Assert.Equal(new long[] { 7 }, helper.Query<long>("SELECT v FROM t WHERE v = @v", new { v = 7 }));
            Assert.Equal("System.Data.Sqlite/write", context.CurrentConnectionStringSettings.Single().Name);
        }

        [Fact]
        public void FallsBackToDefaultThenThrows()
        {
            SetDefault(new Factory().Value);
            // A context without a factory and one whose factory gives a blank string must both
            // fall back to defaultConnection.
            foreach (var context in new[] { new DataAccessContext(), new DataAccessContext { Factory = new Factory { Value = " " } } })
            {
                Build(context).Execute("CREATE TABLE IF NOT EXISTS t (v INTEGER)");
                Assert.Equal("defaultConnection", context.CurrentConnectionStringSettings.Single().Name);
            }
            // A null context must still run while the default exists.
            Build(null).Execute("SELECT 1");
            SetDefault(null);
            // With neither factory nor default, building a connection must throw.
            Assert.Throws<ConnectionException>(() => Build(new DataAccessContext()).Execute("SELECT 1"));
        }

        [Fact]
        public void RecordsTheSettingsOnce()
        {
            var context = new DataAccessContext { Factory = new Factory() };
            Build(context).Execute("SELECT 1");
            Build(context).Query<long>("SELECT 1");
            // Two helpers over one context must leave one recorded entry.
            Assert.Single(context.CurrentConnectionStringSettings);
        }

        [Fact]
        public void ReadsTypedValuesStoredAsText()
        {
            var row = new Row(Guid.NewGuid(), new DateTime(2024, 2, 29, 13, 45, 1, 123), new DateTimeOffset(2024, 2, 29, 13, 45, 1, TimeSpan.FromHours(8)), new TimeSpan(1, 2, 3, 4, 5));
            SqliteDBHelper helper = Build(new DataAccessContext { Factory = new Factory() });
            helper.Execute("CREATE TABLE r (G TEXT, D TEXT, O TEXT, T TEXT)");
            helper.Execute("INSERT INTO r VALUES (@G, @D, @O, @T)", row);
            // Reads a column's single value as T, so each type is checked on its own as well as
            // through the record.
            T One<T>(string column) => helper.Query<T>("SELECT " + column + " FROM r").Single();
            Assert.Equal(row, One<Row>("*"));
            Assert.Equal(row, new Row(One<Guid>("G"), One<DateTime>("D"), One<DateTimeOffset>("O"), One<TimeSpan>("T")));
        }
    }
}
