// Stand-in for System.Data.SqlServerCe.SqlCeConnection (SQL Server Compact 4.0 is Windows-only native
// code): a connection to a compact database file, served by SQLite (Microsoft.Data.Sqlite). The connection
// string keeps the compact edition's keys; only "Data Source" matters here, the rest (Password, Max Database
// Size, ...) is accepted and ignored. As with the compact edition, the file must exist (SqlCeEngine creates it).
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        public SqlCeConnection()
        {
        }

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get => connectionString ?? string.Empty;
            set
            {
                if(inner.State != ConnectionState.Closed)
                    throw new InvalidOperationException("The connection string cannot be changed while the connection is open.");
                connectionString = value;
                inner.ConnectionString = ToSqlite(value, SqliteOpenMode.ReadWrite);
            }
        }

        public override string Database => string.Empty;

        public override string DataSource => GetDataSource(ConnectionString);

        public override string ServerVersion => "4.0.8876.1";

        public override ConnectionState State => inner.State;

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("SQL Server Compact has one database per file.");
        }

        public override void Open()
        {
            if(!IO.File.Exists(DataSource))
                throw new SqlCeException($"The database file cannot be found. Check the path to the database. [ Data Source = {DataSource} ]", 25046);
            try
            {
                inner.Open();
                // Fails here, not at the first command, when the file is not a database.
                using(var command = inner.CreateCommand())
                {
                    command.CommandText = "select count(*) from sqlite_master";
                    command.ExecuteScalar();
                }
            }
            catch(SqliteException exception)
            {
                inner.Close();
                throw SqlCeException.From(exception);
            }
        }

        public override void Close()
        {
            ActiveTransaction = null;
            inner.Close();
        }

        public new SqlCeTransaction BeginTransaction()
        {
            return (SqlCeTransaction)BeginDbTransaction(IsolationLevel.Unspecified);
        }

        public new SqlCeTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            return (SqlCeTransaction)BeginDbTransaction(isolationLevel);
        }

        public new SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand {Connection = this};
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return ActiveTransaction = new SqlCeTransaction(this, isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                ActiveTransaction = null;
                inner.Dispose();
            }
            base.Dispose(disposing);
        }

        internal SqliteConnection Inner => inner;

        /// <summary>
        /// The transaction begun last and not yet finished; commands without one of their own run in it.
        /// </summary>
        internal SqlCeTransaction ActiveTransaction { get; set; }

        internal static string GetDataSource(string connectionString)
        {
            var builder = new DbConnectionStringBuilder {ConnectionString = connectionString ?? string.Empty};
            foreach(var key in new[] {"Data Source", "DataSource", "File Name", "Database"})
                if(builder.TryGetValue(key, out var value))
                    return Convert.ToString(value);
            return string.Empty;
        }

        internal static string ToSqlite(string connectionString, SqliteOpenMode mode)
        {
            return new SqliteConnectionStringBuilder {DataSource = GetDataSource(connectionString), Mode = mode, Pooling = false}.ToString();
        }

        private readonly SqliteConnection inner = new SqliteConnection();
        private string connectionString;
    }
}
