/*
 * Sends an ISfrReportDC for an account and returns an ISfrReportDC, with no nullability declared.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public interface ISendSfrReportImpl
    {
        ISfrReportDC Execute(IAccount account, ISfrReportDC dc);
    }
}
