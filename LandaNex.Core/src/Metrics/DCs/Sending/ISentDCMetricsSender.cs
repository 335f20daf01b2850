/*
 * Submits metrics for a sent DC given its previous status, and meta metrics given the current
 * operator, which may be null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Sending
{
    public interface ISentDCMetricsSender
    {
        void TrySubmitDCMetrics([NotNull] IDC dc, [NotNull] string previousStatus);
        void TrySubmitDCMetaMetrics([NotNull] IDC dc, [CanBeNull] string currentOperator);
    }
}
