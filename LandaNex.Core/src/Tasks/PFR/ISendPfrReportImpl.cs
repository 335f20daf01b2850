using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    /// <summary>
    /// Sends a PFR report circulation and returns the updated circulation.
    /// </summary>
    public interface ISendPfrReportImpl
    {
        IPFRReportDC Execute(IAccount account, IPFRReportDC dc);
    }
}
