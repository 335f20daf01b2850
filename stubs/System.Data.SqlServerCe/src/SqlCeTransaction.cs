// Stand-in for System.Data.SqlServerCe.SqlCeTransaction (SQL Server Compact 4.0 is Windows-only native
// code): a local transaction, served by an SQLite transaction.
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeTransaction : DbTransaction
    {
        internal SqlCeTransaction(SqlCeConnection connection, IsolationLevel isolationLevel)
        {
            this.connection = connection;
            this.isolationLevel = isolationLevel;
        }

        public override IsolationLevel IsolationLevel => isolationLevel;

        protected override DbConnection DbConnection => connection;

        public override void Commit()
        {
            try
            {
                inner?.Commit();
            }
            catch(SqliteException exception)
            {
                throw SqlCeException.From(exception);
            }
            Finish();
        }

        public override void Rollback()
        {
            inner?.Rollback();
            Finish();
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                inner?.Dispose();
                Finish();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The SQLite transaction a statement runs in. The compact edition reads committed rows and locks only the rows it
        /// writes, so transactions of several threads (a job's sub-jobs, the background tasks) write beside each other.
        /// SQLite has one writer, and a transaction that read before another's commit may not write after it. So reads run
        /// on their own, each seeing what is committed, until the transaction first writes; then it begins, taking the write
        /// lock at once (others wait their turn) and keeping it until it ends.
        /// </summary>
        internal SqliteTransaction For(string sql)
        {
            if(inner == null && !sql.TrimStart().StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
                inner = connection.Inner.BeginTransaction(isolationLevel == IsolationLevel.ReadUncommitted ? isolationLevel : IsolationLevel.Serializable, false);
            return inner;
        }

        private void Finish()
        {
            if(connection.ActiveTransaction == this)
                connection.ActiveTransaction = null;
        }

        private readonly SqlCeConnection connection;
        private SqliteTransaction inner;
        private readonly IsolationLevel isolationLevel;
    }
}
