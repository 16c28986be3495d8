/*
 * Base for SQLite handlers: writes values unchanged into parameters; subclasses implement Parse.
 */
using System.Data;
using Dapper;

namespace VelraTro.DataAccess.Sqlite
{
    internal abstract class SqliteTypeHandler<T> : SqlMapper.TypeHandler<T>
    {
        public override void SetValue(IDbDataParameter parameter, T value) => parameter.Value = value;
    }
}
