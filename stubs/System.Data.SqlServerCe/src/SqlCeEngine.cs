// Stand-in for System.Data.SqlServerCe.SqlCeEngine (SQL Server Compact 4.0 is Windows-only native code):
// creates the database file (an SQLite file here) and "upgrades" it, which for SQLite means checking that
// the file is a database, since there is no older file format to convert.
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeEngine : IDisposable
    {
        public SqlCeEngine()
        {
        }

        public SqlCeEngine(string connectionString)
        {
            LocalConnectionString = connectionString;
        }

        public string LocalConnectionString { get; set; }

        public void CreateDatabase()
        {
            var path = SqlCeConnection.GetDataSource(LocalConnectionString);
            if(IO.File.Exists(path))
                throw new SqlCeException($"The database file already exists. [ File name = {path} ]", 25114);
            try
            {
                using(var connection = new SqliteConnection(SqlCeConnection.ToSqlite(LocalConnectionString, SqliteOpenMode.ReadWriteCreate)))
                using(var command = connection.CreateCommand())
                {
                    connection.Open();
                    // Writes the file header, so the new file is a database and not an empty file.
                    command.CommandText = "pragma user_version = 0; vacuum; pragma journal_mode = wal";
                    command.ExecuteNonQuery();
                }
            }
            catch(SqliteException exception)
            {
                throw SqlCeException.From(exception);
            }
        }

        public void Upgrade()
        {
            using(var connection = new SqlCeConnection(LocalConnectionString))
                connection.Open();
        }

        public void Dispose()
        {
        }
    }
}
