/*
 * Converts SQLite text values to DateTime by casting to string and parsing.
 */
using System;

namespace VelraTro.DataAccess.Sqlite
{
    internal class DateTimeHandler : SqliteTypeHandler<DateTime>
    {
        public override DateTime Parse(object value) => DateTime.Parse((string)value);
    }
}
