namespace VelraTro.DataAccess
{
    /// <summary>
    /// Database a helper serves.
    /// </summary>
    public enum DatabaseType
    {
        SQLite
    }
}
