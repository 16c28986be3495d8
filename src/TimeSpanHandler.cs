/*
 * Converts SQLite text values to TimeSpan by casting to string and parsing.
 */
using System;

namespace VelraTro.DataAccess.Sqlite
{
    internal class TimeSpanHandler : SqliteTypeHandler<TimeSpan>
    {
        public override TimeSpan Parse(object value) => TimeSpan.Parse((string)value);
    }
}
