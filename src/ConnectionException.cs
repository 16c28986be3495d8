using System;

namespace VelraTro.DataAccess
{
    /// <summary>
    /// Thrown when no connection can be built.
    /// </summary>
    public class ConnectionException : Exception
    {
        public ConnectionException(string message) : base(message)
        {
        }
    }
}
