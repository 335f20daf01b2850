// Stand-in for System.Data.SqlServerCe.SqlCeInvalidDatabaseFormatException: the file is not a database
// this engine can open (with SQLite underneath: not an SQLite file).
using System;

namespace System.Data.SqlServerCe
{
    [Serializable]
    public class SqlCeInvalidDatabaseFormatException : SqlCeException
    {
        public SqlCeInvalidDatabaseFormatException(string message, int nativeError = 0, Exception innerException = null)
            : base(message, nativeError, innerException)
        {
        }
    }
}
