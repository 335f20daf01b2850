/*
 * Handles an exception from decrypted-content sending; unlike the Pfr and printing handlers, it
 * accepts null.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    public interface IDecryptedContentSendingExceptionHandler
    {
        void Handle([CanBeNull] Exception exception);
    }
}
