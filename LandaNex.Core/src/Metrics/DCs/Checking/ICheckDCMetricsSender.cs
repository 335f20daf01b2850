/*
 * Submits metrics for checking a DC: one call when a CheckTask starts, one when it finishes, and
 * one for the task's protocols, each given the DC and its task.
 */
using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Checking
{
    public interface ICheckDCMetricsSender
    {
        void TrySubmitForStart([NotNull] IDC dc, [NotNull] CheckTask checkTask);
        void TrySubmitForFinish([NotNull] IDC dc, [NotNull] CheckTask checkTask);
        void TrySubmitProtocolsMetrics([NotNull] IDC dc, [NotNull] CheckTask checkTask);
    }
}
