/*
 * Lists letter circulations by running two queries over the same ids and filters, one for FNS
 * letters and one for PFR letters, and returns the FNS results first.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Letter
{
	public class LetterDescriptorsFactory : DCViewDescriptorsFactory
	{
		protected override IList<IDCViewDescriptor> Select(INHibernateService hibernateService, IList<System.Guid> dcIds, bool onlyActive, System.Guid? userId)
		{
			var result = new List<IDCViewDescriptor>();

			var fnsLetterTable = new FnsLetterTable();
			// Each raw row is wrapped in a retriever bound to the same table instance whose column
			// handles the descriptor constructor reads.
			result.AddRange(Select(hibernateService, fnsLetterTable, objects => new FnsLetterDCViewDescriptor(new RowValuesRetriever(fnsLetterTable, objects), fnsLetterTable), dcIds, onlyActive, userId));

			var pfrLetterTable = new PfrLetterTable();
			result.AddRange(Select(hibernateService, pfrLetterTable, objects => new PfrLetterDCViewDescriptor(new RowValuesRetriever(pfrLetterTable, objects), pfrLetterTable), dcIds, onlyActive, userId));

			return result;
		}
	}
}
