namespace VelraTro.DataAccess.Dapper
{
    /// <summary>
    /// SQL dialect of a helper.
    /// </summary>
    public enum Dialect
    {
        SQLite
    }
}
