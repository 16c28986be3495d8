using System;

namespace VelraTro.DataAccess
{
    /// <summary>
    /// Marks the database a helper serves.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DatabaseAttribute : Attribute
    {
        public DatabaseAttribute(DatabaseType type)
        {
            Type = type;
        }

        public DatabaseType Type { get; }
    }
}
