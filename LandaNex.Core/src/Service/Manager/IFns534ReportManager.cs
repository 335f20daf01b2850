/*
 * Adds no members; it fixes IFnsReportManager's type argument to IFns534ReportDC.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IFns534ReportManager : IFnsReportManager<IFns534ReportDC>
    {
    }
}
