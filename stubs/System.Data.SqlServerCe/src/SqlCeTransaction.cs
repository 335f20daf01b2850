// Stand-in for System.Data.SqlServerCe.SqlCeTransaction (SQL Server Compact 4.0 is Windows-only native
// code): a local transaction, served by an SQLite transaction.
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeTransaction : DbTransaction
    {
        internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner, IsolationLevel isolationLevel)
        {
            this.connection = connection;
            this.inner = inner;
            this.isolationLevel = isolationLevel;
        }

        public override IsolationLevel IsolationLevel => isolationLevel;

        protected override DbConnection DbConnection => connection;

        public override void Commit()
        {
            try
            {
                inner.Commit();
            }
            catch(SqliteException exception)
            {
                throw SqlCeException.From(exception);
            }
            Finish();
        }

        public override void Rollback()
        {
            inner.Rollback();
            Finish();
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                inner.Dispose();
                Finish();
            }
            base.Dispose(disposing);
        }

        internal SqliteTransaction Inner => inner;

        private void Finish()
        {
            if(connection.ActiveTransaction == this)
                connection.ActiveTransaction = null;
        }

        private readonly SqlCeConnection connection;
        private readonly SqliteTransaction inner;
        private readonly IsolationLevel isolationLevel;
    }
}
