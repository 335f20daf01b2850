/*
 * Builds PFR report views in which one circulation may span several query rows. Each set of rows
 * handed to the lambda becomes one PfrDCViewDescriptor.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Pfr
{
	public class PfrDescriptorsFactory : DCViewDescriptorsFactory
	{
		protected override IList<IDCViewDescriptor> Select(INHibernateService hibernateService, IList<System.Guid> dcIds, bool onlyActive, System.Guid? userId)
		{
			// A single bunch type creator is shared by every descriptor built in this call.
			var bunchTypeDescriptorCreator = new PfrBunchTypeDescriptorCreator();
			var pfrTable = new PfrTable();
			return Select(hibernateService, pfrTable,
				dcGroupRows =>
				{
					// ToArray materialises the retrievers before the descriptor is built, and each
					// retriever is bound to the same pfrTable.
					var rowItemsArray = dcGroupRows.Select(rowItemsCur => new RowValuesRetriever(pfrTable, rowItemsCur)).ToArray();
					return new PfrDCViewDescriptor(pfrTable, rowItemsArray, bunchTypeDescriptorCreator);
				},
				pfrTable.Id, dcIds, onlyActive, userId);
		}
	}
}
