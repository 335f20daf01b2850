/*
 * Reads a stored BackgroundTask into typed BackgroundTaskData for Pfr decrypted-content sending;
 * the result is annotated never to be null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending
{
    public interface IPfrDecryptedContentSendingBackgroundTaskDataProvider
    {
        [NotNull]
        BackgroundTaskData<PfrDecryptedContentSendingBackgroundTaskData> GetFor([NotNull] BackgroundTask task);
    }
}
