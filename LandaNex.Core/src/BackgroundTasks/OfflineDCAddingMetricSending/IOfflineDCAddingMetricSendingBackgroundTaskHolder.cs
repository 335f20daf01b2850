/*
 * Gets or removes the offline DC adding metric task for an account. Both methods accept a null
 * account, and GetFor is annotated non-null even then.
 */
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending
{
    public interface IOfflineDCAddingMetricSendingBackgroundTaskHolder
    {
        [NotNull]
        BackgroundTask GetFor([CanBeNull] IAccount account);

        void RemoveFor([CanBeNull] IAccount account);
    }
}
