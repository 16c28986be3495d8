using System;
using System.Collections.Generic;
using System.Data;
using Dapper;
using Microsoft.Extensions.Logging;

namespace VelraTro.DataAccess.Dapper
{
    /// <summary>
    /// Runs Dapper calls on the connections that the subclass creates.
    /// </summary>
    public abstract class BaseDBHelper
    {
        protected BaseDBHelper(ILogger logger, IDataAccessContext context, Dialect dialect, IServiceProvider serviceProvider)
        {
            Context = context;
        }

        protected IDataAccessContext Context { get; }

        /// <summary>
        /// Creates a new connection.
        /// </summary>
        protected abstract IDbConnection CreateConnection();

        /// <summary>
        /// Runs a query and returns its rows.
        /// </summary>
        public IEnumerable<T> Query<T>(string sql, object param = null)
        {
            using (IDbConnection connection = CreateConnection()) { return connection.Query<T>(sql, param); }
        }

        /// <summary>
        /// Runs a command and returns the rows it affected.
        /// </summary>
        public int Execute(string sql, object param = null)
        {
            using (IDbConnection connection = CreateConnection()) { return connection.Execute(sql, param); }
        }
    }
}
