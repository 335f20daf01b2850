/*
 * Builds the Pfr decrypted-content sending task for one document; CreateSafely may return null, so
 * callers must check the result.
 */
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending
{
    public interface IPfrDecryptedContentSendingBackgroundTasksCreator
    {
        [CanBeNull]
        BackgroundTask CreateSafely([NotNull] IDocument document);
    }
}
