/*
 * Yes/no checks on which report form an Fns report circulation holds; every method takes a
 * non-null circulation.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns
{
    public interface IFnsReportTypeDetector
    {
        bool Is2Ndfl([NotNull] IFnsReportDC dc);

        bool IsNds2015_OrHigher([NotNull] IFnsReportDC dc);

        bool Is2Ndfl_4_00001_OrLess([NotNull] IFnsReportDC dc);

        bool IsRsv2017([NotNull] IFnsReportDC dc);

        bool IsNds([NotNull] IFnsReportDC dc);
    }
}
