/*
 * Supplies SQLite connections to the shared base helper, which is given the SQLite dialect.
 * CreateConnection first looks up connection settings through the context's factory by provider
 * name and access. If that gives no usable string, it falls back to the "defaultConnection"
 * configuration entry, and it throws ConnectionException if that is also missing or blank. It
 * records the settings in the context once per name and provider pair, ignoring case. It then
 * registers Dapper type handlers for text-stored value types and returns a new SqliteConnection,
 * also kept in a field.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using Dapper;
using VelraTro.Common;
using VelraTro.DataAccess.Dapper;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace VelraTro.DataAccess.Sqlite
{
    [Database(DatabaseType.SQLite)]
    public class SqliteDBHelper : BaseDBHelper
    {
        /// <summary>
        /// Key passed to the context factory when looking up connection settings.
        /// </summary>
        private const string providerName = "System.Data.Sqlite";

        /// <summary>
        /// ILogger
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// IServiceProvider
        /// </summary>
        private readonly IServiceProvider _service;

        /// <summary>
        /// ICapTransaction
        /// </summary>
        private readonly DotNetCore.CAP.ICapTransaction _capTransaction;

        /// <summary>
        /// IDbConnection
        /// </summary>
        private IDbConnection _connection = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="logger">ILogger</param>
        /// <param name="context">IDataAccessContext</param>
        /// <param name="serviceProvider">IServiceProvider</param>
        public SqliteDBHelper(ILogger<SqliteDBHelper> logger, IDataAccessContext context, IServiceProvider serviceProvider) : base(logger, context, Dialect.SQLite, serviceProvider)
        {
            _logger = logger;
            _service = serviceProvider;
            // GetService returns null when no CapTransactionBase is registered, so this field can
            // be null.
            _capTransaction = _service.GetService<DotNetCore.CAP.CapTransactionBase>();
        }

        /// <summary>
        /// 创建数据库连接
        /// </summary>
        /// <returns></returns>
        protected override IDbConnection CreateConnection()
        {
            // Stays null without a context or factory, which moves the lookup to the configuration
            // fallback.
            ConnectionStringSettings connectionSettings = null;
            // 检查上下文是否为null以及工厂是否可用
            if (Context != null && Context.Factory != null) { connectionSettings = Context.Factory.GetConnection(providerName, Context.Access); }
            // 检查用户是否提供了正确的数据库连接设置
            if (connectionSettings == null || string.IsNullOrWhiteSpace(connectionSettings.ConnectionString)) { connectionSettings = ConfigHelper.GetConnection("defaultConnection"); }
            // Reached only when both the factory result and the defaultConnection entry lack a
            // non-blank string.
            if (connectionSettings == null || string.IsNullOrWhiteSpace(connectionSettings.ConnectionString)) { throw new ConnectionException("未设置 SQLite 数据库连接字符串"); }
            // 缓存连接设置
            if (Context != null && !Context.CurrentConnectionStringSettings.Any(cs => cs.Name.Equals(connectionSettings.Name, StringComparison.OrdinalIgnoreCase) && cs.ProviderName.Equals(connectionSettings.ProviderName, StringComparison.OrdinalIgnoreCase))) { Context.CurrentConnectionStringSettings.Add(connectionSettings); }

            // 初始化数据库连接
            // 处理特定的 ADO.NET 值类型
            SqlMapper.AddTypeHandler(new DateTimeOffsetHandler()); // DateTimeOffset
            // These registrations are global to Dapper's SqlMapper and run on every call, so they
            // apply to every connection in the process.
            SqlMapper.AddTypeHandler(new GuidHandler()); // Guid
            SqlMapper.AddTypeHandler(new TimeSpanHandler()); // TimeSpan
            SqlMapper.AddTypeHandler(new DateTimeHandler()); // DateTime
            // Each call replaces the field with the newest connection.
            _connection = new SqliteConnection(connectionSettings.ConnectionString);

            // Returned without being opened.
            return _connection;
        }
    }
}
