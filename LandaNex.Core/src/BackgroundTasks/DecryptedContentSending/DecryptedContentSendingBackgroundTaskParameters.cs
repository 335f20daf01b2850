/*
 * Holds the three ids stored with each task: transaction, document and drive document.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    public class DecryptedContentSendingBackgroundTaskParameters
    {
        public Guid TransactionId { get; set; }

        public Guid DocumentId { get; set; }

        public Guid DriveDocumentId { get; set; }
    }
}
