/*
 * Carries everything one decrypted-content sending task needs once its stored parameters are
 * resolved: the account, the organization id, the DC and document the content belongs to, the
 * transaction id and the drive document id. Instances are built by the task data provider and
 * cannot be changed after construction.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    public class DecryptedContentSendingBackgroundTaskData
    {
        /// <summary>
        /// Reference arguments must not be null and throw ArgumentNullException otherwise; Guid
        /// arguments are stored as given, including Guid.Empty.
        /// </summary>
        public DecryptedContentSendingBackgroundTaskData([NotNull] IAccount account, Guid organizationId, [NotNull] IDC dc, Guid transactionId, [NotNull] IDocument document, Guid driveDocumentId)
        {
            Account = account ?? throw new ArgumentNullException(nameof(account));
            OrganizationId = organizationId;
            DC = dc ?? throw new ArgumentNullException(nameof(dc));
            TransactionId = transactionId;
            Document = document ?? throw new ArgumentNullException(nameof(document));
            DriveDocumentId = driveDocumentId;
        }

        [NotNull]
        public IAccount Account { get; }

        public Guid OrganizationId { get; }

        [NotNull]
        public IDC DC { get; }

        public Guid TransactionId { get; }

        [NotNull]
        public IDocument Document { get; }

        public Guid DriveDocumentId { get; }
    }
}
