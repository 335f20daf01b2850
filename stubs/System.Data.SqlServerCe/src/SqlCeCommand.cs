// Stand-in for System.Data.SqlServerCe.SqlCeCommand (SQL Server Compact 4.0 is Windows-only native code):
// runs the compact edition's T-SQL on SQLite, after SqlCeSqlRewriter has turned it into SQLite's SQL.
// Parameters are named with "@"; a command with no transaction of its own runs in its connection's one.
// A uniqueidentifier is stored as text.
using System.Data.Common;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        public SqlCeCommand()
        {
        }

        public SqlCeCommand(string commandText)
        {
            CommandText = commandText;
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
            : this(commandText)
        {
            Connection = connection;
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection, SqlCeTransaction transaction)
            : this(commandText, connection)
        {
            Transaction = transaction;
        }

        public override string CommandText { get; set; } = string.Empty;

        public override int CommandTimeout { get; set; }

        public override CommandType CommandType { get; set; } = CommandType.Text;

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SqlCeConnection Connection { get; set; }

        public new SqlCeParameterCollection Parameters { get; } = new SqlCeParameterCollection();

        public new SqlCeTransaction Transaction { get; set; }

        protected override DbConnection DbConnection
        {
            get => Connection;
            set => Connection = (SqlCeConnection)value;
        }

        protected override DbParameterCollection DbParameterCollection => Parameters;

        protected override DbTransaction DbTransaction
        {
            get => Transaction;
            set => Transaction = (SqlCeTransaction)value;
        }

        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        public new SqlCeParameter CreateParameter()
        {
            return new SqlCeParameter();
        }

        public override int ExecuteNonQuery()
        {
            using(var command = Build())
            {
                // A statement that the rewriter drops, such as ALTER TABLE ... ADD CONSTRAINT ...
                // FOREIGN KEY, is not run here and reports 0 rows, where the compact edition would
                // execute it and add the key.
                if(command == null)
                    return 0;
                try
                {
                    return command.ExecuteNonQuery();
                }
                catch(SqliteException exception)
                {
                    throw SqlCeException.From(exception);
                }
            }
        }

        public override object ExecuteScalar()
        {
            using(var reader = ExecuteReader())
                return reader.Read() ? reader.GetValue(0) : null;
        }

        public new SqlCeDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new SqlCeDataReader ExecuteReader(CommandBehavior behavior)
        {
            // The same dropped statements throw here, so ExecuteReader and ExecuteScalar reject a
            // foreign-key ALTER TABLE that the compact edition would run.
            var command = Build() ?? throw new InvalidOperationException("The command text is empty.");
            try
            {
                return new SqlCeDataReader(command.ExecuteReader(behavior), command);
            }
            catch(SqliteException exception)
            {
                command.Dispose();
                throw SqlCeException.From(exception);
            }
        }

        protected override DbParameter CreateDbParameter()
        {
            return CreateParameter();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        /// <summary>
        /// Null when the statement has nothing to do on SQLite.
        /// </summary>
        private SqliteCommand Build()
        {
            if(Connection == null)
                throw new InvalidOperationException("The Connection property has not been initialized.");
            if(Connection.State != ConnectionState.Open)
                throw new InvalidOperationException("The command requires an open connection. The connection's current state is " + Connection.State + ".");
            var sql = SqlCeSqlRewriter.Rewrite(CommandText);
            if(sql.Length == 0)
                return null;
            var command = Connection.Inner.CreateCommand();
            command.CommandText = sql;
            command.Transaction = (Transaction ?? Connection.ActiveTransaction)?.For(sql);
            foreach(var parameter in Parameters.Items.Where(p => p.Direction != ParameterDirection.ReturnValue))
                command.Parameters.AddWithValue("@" + SqlCeParameterCollection.Bare(parameter.ParameterName), ToSqlite(parameter));
            return command;
        }

        private static object ToSqlite(SqlCeParameter parameter)
        {
            var value = parameter.Value ?? DBNull.Value;
            if(parameter.SqlDbType == SqlDbType.UniqueIdentifier && value is string text)
                value = Guid.Parse(text);
            // A uniqueidentifier is kept as its text (lower case, as Guid.ToString gives it), so that the
            // program's SQL comparing it with a string, as the compact edition allows, finds it.
            return value is Guid guid ? guid.ToString() : value;
        }
    }
}
