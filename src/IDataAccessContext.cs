using System.Collections.Generic;
using System.Configuration;

namespace VelraTro.DataAccess
{
    /// <summary>
    /// Where a helper gets its connection settings and records those it used.
    /// </summary>
    public interface IDataAccessContext
    {
        IConnectionFactory Factory { get; }

        string Access { get; }

        List<ConnectionStringSettings> CurrentConnectionStringSettings { get; }
    }
}
