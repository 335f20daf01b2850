/*
 * Sends a PFR protocol signature and returns the updated report document circulation.
 */
using KE.API;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public interface ISendPFRProtocolSignatureTaskImpl
    {
        IPFRReportDC Execute(IAccount account, IPFRReportDC dc, System.Guid protocolDocumentId, AUO auo);
    }
}
