/*
 * Pages SQL by delegating to the NHibernate dialect's own limit syntax. The starting row and
 * maximum count are passed as literal SQL strings rather than as parameters.
 */
using System;

using JetBrains.Annotations;

using NHibernate.Dialect;
using NHibernate.SqlCommand;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Pagination
{
	public class SimpleSQLQueryPager : ISQLQueryPager
	{
		public SimpleSQLQueryPager([NotNull] Dialect dialect)
		{
			this.dialect = dialect ?? throw new ArgumentNullException(nameof(dialect));
		}

		public string GetSQL(string mainSQL, long rowNumberFrom, long maxRowsCount)
		{
			if (mainSQL == null)
				throw new ArgumentNullException(nameof(mainSQL));
			var mainSQLSqlString = new SqlString(mainSQL);
			var rowNumberFromSQLString = new SqlString(rowNumberFrom.ToString());
			var maxRowsCountSQLString = new SqlString(maxRowsCount.ToString());
			// The offset is passed before the limit, matching GetLimitString's argument order.
			return dialect.GetLimitString(mainSQLSqlString, rowNumberFromSQLString, maxRowsCountSQLString).ToString();
		}

		private readonly Dialect dialect;
	}
}
