/*
 * Converts SQLite text values to DateTimeOffset by casting to string and parsing.
 */
using System;

namespace VelraTro.DataAccess.Sqlite
{
    internal class DateTimeOffsetHandler : SqliteTypeHandler<DateTimeOffset>
    {
        public override DateTimeOffset Parse(object value) => DateTimeOffset.Parse((string)value);
    }
}
