/*
 * Performs the decrypted-content sending described by one BackgroundTask; the task must not be
 * null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    public interface IDecryptedContentSender
    {
        void SendFor([NotNull] BackgroundTask task);
    }
}
