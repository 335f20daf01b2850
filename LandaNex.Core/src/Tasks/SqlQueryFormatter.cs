/*
 * Fills the {0} placeholder of a SQL query with a DC filter. It uses 1=1 when no id list is given
 * and 'dc.id in (...)' otherwise. An empty id list gives 'dc.id in (NULL)', which matches no row.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
	public class SqlQueryFormatter : ISqlQueryFormatter
	{
        public string Format(string baseSqlRequest, IEnumerable<Guid> dcIds)
        {
			if (baseSqlRequest == null)
				throw new ArgumentNullException(nameof(baseSqlRequest));

			if (dcIds == null)
				return string.Format(baseSqlRequest, trueCondition);

			var dcIdsString = TextHelper.GuidsToSqlString(dcIds);

			if (dcIdsString == string.Empty)
				dcIdsString = "NULL";

			return string.Format(baseSqlRequest, "dc.id in (" + dcIdsString + ")");
        }

		private const string trueCondition = "1=1";
	}
}
