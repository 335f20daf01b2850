/*
 * Picks a pager for an NHibernate dialect: the OFFSET/FETCH pager for SQL Server Compact, and the
 * dialect-driven pager for every other dialect.
 */
using System;

using NHibernate.Dialect;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Pagination
{
	public class SQLQueryPagerFactory : ISQLQueryPagerFactory
	{
		public ISQLQueryPager CreateFor(Dialect dialect)
		{
			if (dialect == null)
				throw new ArgumentNullException(nameof(dialect));
			if (dialect is MsSqlCeDialect)
				return new MSSQLCompactSQLQueryPager();
			else
				return new SimpleSQLQueryPager(dialect);
		}
	}
}
