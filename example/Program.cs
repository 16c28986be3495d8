/*
 * Builds a SqliteDBHelper through dependency injection, creates the Sample table if it is absent,
 * inserts one row of fresh values and prints each row read back.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using VelraTro.DataAccess;
using VelraTro.DataAccess.Sqlite;

namespace Example
{
    /// <summary>
    /// Writes a row through SqliteDBHelper and prints every row it reads back.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // DataAccessContext is built by the container with no Factory or Access set, so the
            // helper starts from an empty context.
            SqliteDBHelper helper = new ServiceCollection().AddLogging().AddSingleton<IDataAccessContext, DataAccessContext>().AddTransient<SqliteDBHelper>()
                .BuildServiceProvider().GetRequiredService<SqliteDBHelper>();
            helper.Execute("CREATE TABLE IF NOT EXISTS Sample (Id TEXT, Created TEXT, Stamp TEXT, Duration TEXT)");
            helper.Execute("INSERT INTO Sample VALUES (@Id, @Created, @Stamp, @Duration)", new Sample(Guid.NewGuid(), DateTime.Now, DateTimeOffset.Now, TimeSpan.FromMinutes(90)));
            foreach (Sample row in helper.Query<Sample>("SELECT * FROM Sample")) { Console.WriteLine(row); }
        }
    }
}
