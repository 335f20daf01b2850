/*
 * Handles an exception for Pfr decrypted-content sending; null is not accepted.
 */
using System;
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending
{
    public interface IPfrDecryptedContentSendingExceptionHandler
    {
        void Handle([NotNull] Exception exception);
    }
}
