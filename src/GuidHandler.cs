/*
 * Converts SQLite text values to Guid by casting to string and parsing.
 */
using System;

namespace VelraTro.DataAccess.Sqlite
{
    internal class GuidHandler : SqliteTypeHandler<Guid>
    {
        public override Guid Parse(object value) => Guid.Parse((string)value);
    }
}
