/*
 * Extends IFnsReportDCViewDescriptor with a read-only Fns534ReportDCStatus of the DC.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.FnsReport
{
    public interface IMnsReportDCViewDescriptor : IFnsReportDCViewDescriptor
    {
        Fns534ReportDCStatus Fns534Status { get; }
    }
}
