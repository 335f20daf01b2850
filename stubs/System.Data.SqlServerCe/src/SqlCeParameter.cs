// Stand-in for System.Data.SqlServerCe.SqlCeParameter (SQL Server Compact 4.0 is Windows-only native
// code): a command parameter with its SqlDbType (NHibernate's SqlServerCeDriver sets it for large objects);
// its value is bound to SQLite as it is.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeParameter : DbParameter
    {
        public SqlCeParameter()
        {
        }

        public SqlCeParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public SqlCeParameter(string parameterName, SqlDbType dbType)
        {
            ParameterName = parameterName;
            SqlDbType = dbType;
        }

        public SqlCeParameter(string parameterName, SqlDbType dbType, int size)
            : this(parameterName, dbType)
        {
            Size = size;
        }

        /// <summary>
        /// Setting SqlDbType leaves DbType as it was here, whereas the real class keeps the two
        /// linked.
        /// </summary>
        public SqlDbType SqlDbType { get; set; } = SqlDbType.NVarChar;

        public override DbType DbType
        {
            get => dbType;
            set
            {
                dbType = value;
                SqlDbType = ToSqlDbType(value);
            }
        }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

        public override bool IsNullable { get; set; }

        public override string ParameterName { get; set; } = string.Empty;

        public override int Size { get; set; }

        public override string SourceColumn { get; set; } = string.Empty;

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;

        /// <summary>
        /// Setting Value leaves DbType and SqlDbType unchanged here; the real class infers them
        /// from the value's type when they were not set.
        /// </summary>
        public override object Value { get; set; }

        public override void ResetDbType()
        {
            DbType = DbType.String;
        }

        private static SqlDbType ToSqlDbType(DbType type)
        {
            switch(type)
            {
            case DbType.Guid:
                return SqlDbType.UniqueIdentifier;
            case DbType.Boolean:
                return SqlDbType.Bit;
            case DbType.Byte:
                return SqlDbType.TinyInt;
            case DbType.Int16:
                return SqlDbType.SmallInt;
            case DbType.Int32:
                return SqlDbType.Int;
            case DbType.Int64:
                return SqlDbType.BigInt;
            case DbType.Double:
                return SqlDbType.Float;
            case DbType.Single:
                return SqlDbType.Real;
            case DbType.Decimal:
            case DbType.Currency:
                return SqlDbType.Decimal;
            case DbType.Date:
            case DbType.DateTime:
            case DbType.DateTime2:
                return SqlDbType.DateTime;
            case DbType.Binary:
                return SqlDbType.VarBinary;
            default:
                return SqlDbType.NVarChar;
            }
        }

        private DbType dbType = DbType.String;
    }
}
