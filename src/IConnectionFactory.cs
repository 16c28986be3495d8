using System.Configuration;

namespace VelraTro.DataAccess
{
    /// <summary>
    /// Gives the connection settings for a provider and access.
    /// </summary>
    public interface IConnectionFactory
    {
        ConnectionStringSettings GetConnection(string providerName, string access);
    }
}
