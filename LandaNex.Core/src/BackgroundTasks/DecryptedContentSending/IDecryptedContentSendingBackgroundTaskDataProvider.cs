/*
 * Turns a stored BackgroundTask into typed BackgroundTaskData that wraps
 * DecryptedContentSendingBackgroundTaskData; the result is annotated non-null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    public interface IDecryptedContentSendingBackgroundTaskDataProvider
    {
        [NotNull]
        BackgroundTaskData<DecryptedContentSendingBackgroundTaskData> GetFor([NotNull] BackgroundTask task);
    }
}
