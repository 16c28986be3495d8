using System.Configuration;

namespace VelraTro.Common
{
    /// <summary>
    /// Reads the application config file.
    /// </summary>
    public static class ConfigHelper
    {
        /// <summary>
        /// The connectionStrings entry of that name, or null.
        /// </summary>
        public static ConnectionStringSettings GetConnection(string name) => ConfigurationManager.ConnectionStrings[name];
    }
}
