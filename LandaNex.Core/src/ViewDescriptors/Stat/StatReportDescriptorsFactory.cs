/*
 * Loads statistics-report descriptors from SQL, one descriptor per row. The same StatReportsTable
 * instance builds the query and reads every row through RowValuesRetriever.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Stat
{
	public class StatReportDescriptorsFactory : DCViewDescriptorsFactory
	{
		protected override IList<IDCViewDescriptor> Select(INHibernateService nHibernateService, IList<Guid> dcIds, bool onlyActive, Guid? userId)
		{
			var table = new StatReportsTable();
			return Select(nHibernateService, table,
			              objects =>
			              new StatReportDCViewDescriptor(new RowValuesRetriever(table, objects), table),
			              dcIds, onlyActive, userId);
		}
	}
}
