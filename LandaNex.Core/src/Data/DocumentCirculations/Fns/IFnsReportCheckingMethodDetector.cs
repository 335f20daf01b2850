/*
 * Decides, for each Fns report circulation, whether its check should run asynchronously.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns
{
    public interface IFnsReportCheckingMethodDetector
    {
        bool UseAsyncCheck(IFnsReportDC dc);
    }
}
