/*
 * Reads typed cell values from one row held as an object array, looking columns up by position or
 * by their ScalarReturn in the table's column list.
 */
using System;

using NHibernate.Loader.Custom;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Table
{
	public class RowValuesRetriever : IRowValuesRetriever
	{
		public RowValuesRetriever(ITableInfo tableInfo, object[] values)
		{
			this.values = values;
			this.tableInfo = tableInfo;
		}

		#region Implementation of IRowValuesRetriever

		public T Get<T>(ScalarReturn scalarReturn)
		{
			int index = tableInfo.GetIndex(scalarReturn);
			if(index < 0)
				throw new ArgumentException("Неизвестный scalarReturn");
			return Get<T>(index);
		}

		public T Get<T>(int index)
		{
			object value = values[index];
			// For a reference-type T, a null cell returns null here. For a value-type T, only a
			// cell equal to the boxed default passes, so a null cell goes on to the type check and
			// throws.
			if(Equals(value, default(T)))
				return default(T);
			// The is-check needs the exact boxed type, so a long cell read as int throws.
			if(!(value is T))
				throw new ApplicationException(
					string.Format("Тип значения {0} не совпадает с ожидаемым типом {1} (колонка: {2}, значение: {3}).",
						value != null ? value.GetType().Name : "<null>", typeof(T), tableInfo.AllColumns[index].ColumnAlias, value != null ? value.ToString() : "<null>"));
			return (T)value;
		}

		#endregion

		private readonly object[] values;
		private readonly ITableInfo tableInfo;
	}
}
