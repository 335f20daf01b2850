/*
 * Sends the offline DC adding metric using one task's data object, which must not be null.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending
{
    public interface IOfflineDCAddingMetricSender
    {
        void Send([NotNull] OfflineDCAddingMetricSendingBackgroundTaskData backgroundTaskData);
    }
}
