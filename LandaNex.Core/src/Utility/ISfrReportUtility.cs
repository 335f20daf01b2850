/*
 * Declares creating an SFR report circulation from a single document proxy and removing one.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
	public interface ISfrReportUtility
	{
		/// <summary>
		/// Returns the concrete SfrReportDC, whereas Remove takes the ISfrReportDC interface.
		/// </summary>
		[NotNull]
		SfrReportDC Create([NotNull] IDocumentProxy document);

		void Remove([NotNull] ISfrReportDC dc);
	}
}
