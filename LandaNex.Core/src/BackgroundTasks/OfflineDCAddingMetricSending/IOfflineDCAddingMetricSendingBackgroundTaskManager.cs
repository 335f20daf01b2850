/*
 * Saves or updates the offline DC adding metric task for a DC, and the DC may be null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending
{
    public interface IOfflineDCAddingMetricSendingBackgroundTaskManager
    {
        void SaveOrUpdateFor([CanBeNull] IDC dc);
    }
}
