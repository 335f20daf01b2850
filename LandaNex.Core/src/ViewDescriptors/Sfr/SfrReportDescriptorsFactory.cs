/*
 * Loads SFR circulation summaries by running the shared SfrTable query through the base Select and
 * wrapping each result's values in an SfrReportDcViewDescriptor.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Sfr
{
	public class SfrReportDescriptorsFactory : DCViewDescriptorsFactory
	{
		/// <summary>
		/// One table instance serves both the query and every descriptor's column lookups.
		/// </summary>
		private static readonly SfrTable sfrTable = new SfrTable();

		protected override IList<IDCViewDescriptor> Select(INHibernateService nHibernateService, IList<Guid> dcIds, bool onlyActive, Guid? userId)
		{
			return Select(nHibernateService, sfrTable,
				objects => new SfrReportDcViewDescriptor(sfrTable, new RowValuesRetriever(sfrTable, objects)),
				dcIds, onlyActive, userId);
		}
	}
}
