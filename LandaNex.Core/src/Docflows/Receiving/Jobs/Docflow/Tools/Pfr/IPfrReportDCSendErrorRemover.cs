/*
 * Tries to remove send-error documents from a PFR report docflow. It returns void, so it gives no
 * signal of success.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Pfr
{
    public interface IPfrReportDCSendErrorRemover
    {
        void TryRemovePFRSendErrorDocuments([NotNull] IPFRReportDC dc);
    }
}
