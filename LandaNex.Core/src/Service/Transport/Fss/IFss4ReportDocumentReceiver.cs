/*
 * Extern API document receiver typed to FSS circulations; the interface itself declares nothing
 * further.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fss
{
    public interface IFss4ReportDocumentReceiver : IExternApiDocumentReceiver<IFssDC>
    {
    }
}
