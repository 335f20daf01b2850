// Stand-in for System.Data.SqlServerCe.SqlCeException (SQL Server Compact 4.0 is Windows-only native
// code): the error of the SQLite engine underneath, carried as the compact edition's exception.
using System;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    [Serializable]
    public class SqlCeException : DbException
    {
        public SqlCeException(string message, int nativeError = 0, Exception innerException = null)
            : base(message, innerException)
        {
            NativeError = nativeError;
        }

        public int NativeError { get; }

        internal static SqlCeException From(Microsoft.Data.Sqlite.SqliteException exception)
        {
            return exception.SqliteErrorCode == 26 // SQLITE_NOTADB
                ? new SqlCeInvalidDatabaseFormatException(exception.Message, exception.SqliteErrorCode, exception)
                : new SqlCeException(exception.Message, exception.SqliteErrorCode, exception);
        }
    }
}
