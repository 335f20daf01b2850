// Stand-in for System.Data.SqlServerCe.SqlCeDataReader (SQL Server Compact 4.0 is Windows-only native
// code): reads SQLite's rows and gives each value the .NET type that the compact edition gives its column
// type (int as Int32, uniqueidentifier as Guid, bit as Boolean, datetime as DateTime ...), where SQLite
// itself only knows integers, reals, text and blobs.
using System.Collections;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeDataReader : DbDataReader
    {
        internal SqlCeDataReader(SqliteDataReader inner, SqliteCommand command)
        {
            this.inner = inner;
            this.command = command;
        }

        public override object this[int ordinal] => GetValue(ordinal);

        public override object this[string name] => GetValue(GetOrdinal(name));

        public override int Depth => inner.Depth;

        public override int FieldCount => inner.FieldCount;

        public override bool HasRows => inner.HasRows;

        public override bool IsClosed => inner.IsClosed;

        public override int RecordsAffected => inner.RecordsAffected;

        public override void Close()
        {
            inner.Close();
            command.Dispose();
        }

        public override bool Read()
        {
            try
            {
                return inner.Read();
            }
            catch(SqliteException exception)
            {
                throw SqlCeException.From(exception);
            }
        }

        public override bool NextResult() => inner.NextResult();

        public override string GetName(int ordinal) => inner.GetName(ordinal);

        public override int GetOrdinal(string name) => inner.GetOrdinal(name);

        public override string GetDataTypeName(int ordinal) => inner.GetDataTypeName(ordinal);

        public override Type GetFieldType(int ordinal) => ColumnType(ordinal) ?? inner.GetFieldType(ordinal);

        public override bool IsDBNull(int ordinal) => inner.IsDBNull(ordinal);

        public override object GetValue(int ordinal)
        {
            if(inner.IsDBNull(ordinal))
                return DBNull.Value;
            var type = ColumnType(ordinal);
            if(type == typeof(int))
            {
                var value = inner.GetInt64(ordinal);
                // SQLite's loose typing lets an int column hold a value beyond Int32, which comes
                // back here as Int64 instead of failing; the compact edition's int column cannot
                // hold such a value.
                return value >= int.MinValue && value <= int.MaxValue ? (object)(int)value : value;
            }
            if(type == typeof(Guid))
                return inner.GetGuid(ordinal);
            if(type == typeof(bool))
                return inner.GetBoolean(ordinal);
            if(type == typeof(DateTime))
                return inner.GetDateTime(ordinal);
            if(type == typeof(decimal))
                return inner.GetDecimal(ordinal);
            if(type == typeof(short))
                return inner.GetInt16(ordinal);
            if(type == typeof(byte))
                return inner.GetByte(ordinal);
            if(type == typeof(long))
                return inner.GetInt64(ordinal);
            if(type == typeof(double))
                return inner.GetDouble(ordinal);
            if(type == typeof(string))
                return inner.GetString(ordinal);
            return inner.GetValue(ordinal);
        }

        public override int GetValues(object[] values)
        {
            var count = Math.Min(values.Length, FieldCount);
            for(var i = 0; i < count; i++)
                values[i] = GetValue(i);
            return count;
        }

        public override bool GetBoolean(int ordinal) => inner.GetBoolean(ordinal);

        public override byte GetByte(int ordinal) => inner.GetByte(ordinal);

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);

        public override char GetChar(int ordinal) => inner.GetChar(ordinal);

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);

        public override DateTime GetDateTime(int ordinal) => inner.GetDateTime(ordinal);

        public override decimal GetDecimal(int ordinal) => inner.GetDecimal(ordinal);

        public override double GetDouble(int ordinal) => inner.GetDouble(ordinal);

        public override float GetFloat(int ordinal) => inner.GetFloat(ordinal);

        public override Guid GetGuid(int ordinal) => inner.GetGuid(ordinal);

        public override short GetInt16(int ordinal) => inner.GetInt16(ordinal);

        public override int GetInt32(int ordinal) => inner.GetInt32(ordinal);

        public override long GetInt64(int ordinal) => inner.GetInt64(ordinal);

        public override string GetString(int ordinal) => inner.GetString(ordinal);

        public override DataTable GetSchemaTable() => inner.GetSchemaTable();

        public override IEnumerator GetEnumerator() => new DbEnumerator(this);

        protected override void Dispose(bool disposing)
        {
            if(disposing)
                Close();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The .NET type of the column's declared type; for a computed column (no declared type) SQLite's
        /// integer counts as Int32, as the compact edition's COUNT and integer arithmetic do.
        /// </summary>
        private Type ColumnType(int ordinal)
        {
            var name = (inner.GetDataTypeName(ordinal) ?? string.Empty).ToLowerInvariant();
            var bracket = name.IndexOf('(');
            switch((bracket < 0 ? name : name.Substring(0, bracket)).Trim())
            {
            case "int":
            case "integer":
                return typeof(int);
            case "bigint":
                return typeof(long);
            case "smallint":
                return typeof(short);
            case "tinyint":
                return typeof(byte);
            case "bit":
                return typeof(bool);
            case "uniqueidentifier":
                return typeof(Guid);
            case "datetime":
            case "date":
                return typeof(DateTime);
            case "numeric":
            case "decimal":
            case "money":
                return typeof(decimal);
            case "float":
            case "real":
                return typeof(double);
            case "nvarchar":
            case "nchar":
            case "ntext":
            case "varchar":
            case "text":
                return typeof(string);
            case "image":
            case "varbinary":
            case "binary":
            case "blob":
                return typeof(byte[]);
            default:
                return null;
            }
        }

        private readonly SqliteDataReader inner;
        private readonly SqliteCommand command;
    }
}
