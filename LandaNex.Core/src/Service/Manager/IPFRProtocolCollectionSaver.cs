/*
 * Declares saving a CheckProtocolCollection onto an IPFRReportDC; both arguments are annotated
 * NotNull.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IPFRProtocolCollectionSaver
    {
        void SaveProtocolCollection([NotNull] IPFRReportDC dc, [NotNull] CheckProtocolCollection protocolCollection);
    }
}
