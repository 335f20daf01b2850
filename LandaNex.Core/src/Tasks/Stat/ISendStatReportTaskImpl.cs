/*
 * Sends an IStatReportDC and returns one; the DC comes before the account, unlike the other send
 * interfaces here.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
    public interface ISendStatReportTaskImpl
    {
        IStatReportDC Execute(IStatReportDC dc, IAccount account);
    }
}
