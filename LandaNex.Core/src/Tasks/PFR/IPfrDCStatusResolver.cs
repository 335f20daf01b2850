/*
 * Derives a PFRReportDCStatus either from a CheckProtocolCollection or from a list of protocol
 * documents; both overloads take non-null input.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public interface IPfrDCStatusResolver
    {
        PFRReportDCStatus GetStatus([NotNull] CheckProtocolCollection protocolCollection);
        PFRReportDCStatus GetStatus([NotNull] List<IPFRReportProtocolDocument> protocolDocuments);
    }
}
