/*
 * Pages SQL for SQL Server Compact by appending OFFSET/FETCH clauses. For example, rowNumberFrom
 * 20 and maxRowsCount 10 turn "SELECT * FROM T" into "SELECT * FROM T ORDER BY GETDATE() OFFSET 20
 * ROWS FETCH NEXT 10 ROWS ONLY".
 */
using System;

using JetBrains.Annotations;

using NHibernate.SqlCommand;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Pagination
{
	public class MSSQLCompactSQLQueryPager : ISQLQueryPager
	{
		public string GetSQL([NotNull] string mainSQL, long rowNumberFrom, long maxRowsCount)
		{
			if (mainSQL == null)
				throw new ArgumentNullException(nameof(mainSQL));
			var mainSQLSQLString = new SqlString(mainSQL);
			var rowNumberFromSQLString = new SqlString(rowNumberFrom.ToString());
			var maxRowsCountSQLString = new SqlString(maxRowsCount.ToString());
			var result = new SqlStringBuilder(mainSQLSQLString);
			// OFFSET/FETCH is only valid after an ORDER BY, so a constant ordering is added when
			// none is found anywhere in the text.
			if (mainSQLSQLString.IndexOfCaseInsensitive("ORDER BY") < 0)
			{
				result.Add(" ORDER BY GETDATE()");
			}
			result.Add(" OFFSET ");
			result.Add(rowNumberFromSQLString);
			result.Add(" ROWS");
			result.Add(" FETCH NEXT ");
			result.Add(maxRowsCountSQLString);
			result.Add(" ROWS ONLY");
			return result.ToString();
		}
	}
}
