/*
 * Holds a settable connection factory and access name, plus a list, empty at first, of the
 * connection settings a helper used.
 */
using System.Collections.Generic;
using System.Configuration;

namespace VelraTro.DataAccess
{
    /// <summary>
    /// Plain data-access context.
    /// </summary>
    public class DataAccessContext : IDataAccessContext
    {
        public IConnectionFactory Factory { get; set; }

        public string Access { get; set; }

        public List<ConnectionStringSettings> CurrentConnectionStringSettings { get; } = new List<ConnectionStringSettings>();
    }
}
