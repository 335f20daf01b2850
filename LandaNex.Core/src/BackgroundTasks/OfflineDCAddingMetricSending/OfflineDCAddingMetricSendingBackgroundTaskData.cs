/*
 * Carries the account and the number of offline-added DCs that OfflineDCAddingMetricSender
 * reports.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending
{
    public class OfflineDCAddingMetricSendingBackgroundTaskData
    {
        public IAccount Account { get; set; }
        public int OfflineDCsCount { get; set; }
    }
}
