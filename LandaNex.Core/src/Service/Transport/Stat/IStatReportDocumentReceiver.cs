/*
 * Extern API document receiver typed to statistics report circulations; it declares no members
 * beyond the base.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Stat
{
	public interface IStatReportDocumentReceiver : IExternApiDocumentReceiver<IStatReportDC>
	{
	}
}
