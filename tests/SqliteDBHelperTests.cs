using System;
using System.Configuration;
using System.IO;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace VelraTro.DataAccess.Sqlite.Tests
{
    /// <summary>
    /// One class, so that the tests that change the config file run one at a time.
    /// </summary>
    public class SqliteDBHelperTests
    {
        public class Row
        {
            public Guid G { get; set; }
            public DateTime D { get; set; }
            public DateTimeOffset O { get; set; }
            public TimeSpan T { get; set; }
        }

        private class Factory : IConnectionFactory
        {
            public string Asked;
            public string ConnectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

            public ConnectionStringSettings GetConnection(string providerName, string access)
            {
                Asked = providerName + "/" + access;
                return new ConnectionStringSettings("factory", ConnectionString, providerName);
            }
        }

        private static SqliteDBHelper Build(IDataAccessContext context) =>
            new ServiceCollection().AddLogging().AddSingleton(context).AddTransient<SqliteDBHelper>().BuildServiceProvider().GetRequiredService<SqliteDBHelper>();

        private static void SetDefaultConnection(string connectionString)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.ConnectionStrings.ConnectionStrings.Remove("defaultConnection");
            if (connectionString != null) { config.ConnectionStrings.ConnectionStrings.Add(new ConnectionStringSettings("defaultConnection", connectionString, "System.Data.Sqlite")); }
            config.Save();
            ConfigurationManager.RefreshSection("connectionStrings");
        }

        [Fact]
        public void UsesTheFactorysConnection()
        {
            SetDefaultConnection(null);
            var factory = new Factory();
            SqliteDBHelper helper = Build(new DataAccessContext { Factory = factory, Access = "write" });
            helper.Execute("CREATE TABLE t (v INTEGER)");
            Assert.Equal(1, helper.Execute("INSERT INTO t VALUES (@v)", new { v = 7 }));
            Assert.Equal(new long[] { 7 }, helper.Query<long>("SELECT v FROM t WHERE v = @v", new { v = 7 }));
            Assert.Equal("System.Data.Sqlite/write", factory.Asked);
        }

        [Fact]
        public void FallsBackToDefaultConnection()
        {
            SetDefaultConnection(new Factory().ConnectionString);
            foreach (var context in new[] { new DataAccessContext(), new DataAccessContext { Factory = new Factory { ConnectionString = " " } } })
            {
                Build(context).Execute("CREATE TABLE IF NOT EXISTS t (v INTEGER)");
                Assert.Equal("defaultConnection", context.CurrentConnectionStringSettings.Single().Name);
            }
        }

        [Fact]
        public void ThrowsWithoutConnectionString()
        {
            SetDefaultConnection(null);
            Assert.Throws<ConnectionException>(() => Build(new DataAccessContext { Factory = new Factory { ConnectionString = "" } }).Execute("SELECT 1"));
        }

        [Fact]
        public void RecordsTheSettingsOnce()
        {
            var context = new DataAccessContext { Factory = new Factory() };
            SqliteDBHelper helper = Build(context);
            helper.Execute("SELECT 1");
            helper.Query<long>("SELECT 1");
            Assert.Equal("factory", context.CurrentConnectionStringSettings.Single().Name);
        }

        [Fact]
        public void ReadsTypedValuesStoredAsText()
        {
            var row = new Row { G = Guid.NewGuid(), D = new DateTime(2024, 2, 29, 13, 45, 1, 123), O = new DateTimeOffset(2024, 2, 29, 13, 45, 1, TimeSpan.FromHours(8)), T = new TimeSpan(1, 2, 3, 4, 5) };
            SqliteDBHelper helper = Build(new DataAccessContext { Factory = new Factory() });
            helper.Execute("CREATE TABLE r (G TEXT, D TEXT, O TEXT, T TEXT)");
            helper.Execute("INSERT INTO r VALUES (@G, @D, @O, @T)", row);
            Row read = helper.Query<Row>("SELECT * FROM r").Single();
            Assert.Equal((row.G, row.D, row.O, row.T), (read.G, read.D, read.O, read.T));
            Assert.Equal(row.G, helper.Query<Guid>("SELECT G FROM r").Single());
            Assert.Equal(row.D, helper.Query<DateTime>("SELECT D FROM r").Single());
            Assert.Equal(row.O, helper.Query<DateTimeOffset>("SELECT O FROM r").Single());
            Assert.Equal(row.T, helper.Query<TimeSpan>("SELECT T FROM r").Single());
        }
    }
}
