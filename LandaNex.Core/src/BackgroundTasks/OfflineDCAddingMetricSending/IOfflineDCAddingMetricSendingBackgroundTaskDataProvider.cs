/*
 * Reads a stored BackgroundTask into typed BackgroundTaskData for offline DC adding metric
 * sending; the result is annotated non-null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending
{
    public interface IOfflineDCAddingMetricSendingBackgroundTaskDataProvider
    {
        [NotNull]
        BackgroundTaskData<OfflineDCAddingMetricSendingBackgroundTaskData> GetFor([NotNull] BackgroundTask task);
    }
}
