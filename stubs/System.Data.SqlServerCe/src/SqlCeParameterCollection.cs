// Stand-in for System.Data.SqlServerCe.SqlCeParameterCollection (SQL Server Compact 4.0 is Windows-only
// native code): the parameters of one SqlCeCommand.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeParameterCollection : DbParameterCollection
    {
        public SqlCeParameter Add(string parameterName, object value)
        {
            var parameter = new SqlCeParameter(parameterName, value);
            items.Add(parameter);
            return parameter;
        }

        public SqlCeParameter Add(string parameterName, SqlDbType type)
        {
            var parameter = new SqlCeParameter(parameterName, type);
            items.Add(parameter);
            return parameter;
        }

        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            return Add(parameterName, value);
        }

        public override int Add(object value)
        {
            items.Add((SqlCeParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach(var value in values)
                Add(value);
        }

        public override void Clear() => items.Clear();

        public override bool Contains(object value) => items.Contains(value);

        public override bool Contains(string value) => IndexOf(value) >= 0;

        public override void CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);

        public override int Count => items.Count;

        public override IEnumerator GetEnumerator() => items.GetEnumerator();

        public override int IndexOf(object value) => items.IndexOf((SqlCeParameter)value);

        public override int IndexOf(string parameterName)
        {
            return items.FindIndex(p => string.Equals(Bare(p.ParameterName), Bare(parameterName), StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value) => items.Insert(index, (SqlCeParameter)value);

        public override bool IsFixedSize => false;

        public override bool IsReadOnly => false;

        public override bool IsSynchronized => false;

        public override void Remove(object value) => items.Remove((SqlCeParameter)value);

        public override void RemoveAt(int index) => items.RemoveAt(index);

        public override void RemoveAt(string parameterName) => items.RemoveAt(IndexOf(parameterName));

        public override object SyncRoot => ((ICollection)items).SyncRoot;

        protected override DbParameter GetParameter(int index) => items[index];

        protected override DbParameter GetParameter(string parameterName) => items[IndexOf(parameterName)];

        protected override void SetParameter(int index, DbParameter value) => items[index] = (SqlCeParameter)value;

        protected override void SetParameter(string parameterName, DbParameter value) => items[IndexOf(parameterName)] = (SqlCeParameter)value;

        internal IEnumerable<SqlCeParameter> Items => items.AsEnumerable();

        internal static string Bare(string parameterName)
        {
            return (parameterName ?? string.Empty).TrimStart('@', ':', '$');
        }

        private readonly List<SqlCeParameter> items = new List<SqlCeParameter>();
    }
}
