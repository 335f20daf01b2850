/*
 * Holds the id of the document whose decrypted content the task sends.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending
{
    public class PfrDecryptedContentSendingBackgroundTaskParameters
    {
        public Guid DocumentId { get; set; }
    }
}
