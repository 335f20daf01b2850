/*
 * Read-only bundle of the account, organization id, docflow and document that one background run
 * needs to send decrypted content.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending
{
    public class PfrDecryptedContentSendingBackgroundTaskData
    {
        public PfrDecryptedContentSendingBackgroundTaskData([NotNull] IAccount account, Guid organizationId, [NotNull] IDC dc, [NotNull] IHasDecryptedContentSentSign document)
        {
            Account = account ?? throw new ArgumentNullException(nameof(account));
            // OrganizationId is the only argument without a null check, since a Guid cannot be
            // null, so Guid.Empty is accepted as given.
            OrganizationId = organizationId;
            DC = dc ?? throw new ArgumentNullException(nameof(dc));
            Document = document ?? throw new ArgumentNullException(nameof(document));
        }

        [NotNull]
        public IAccount Account { get; }

        public Guid OrganizationId { get; }

        [NotNull]
        public IDC DC { get; }

        [NotNull]
        public IHasDecryptedContentSentSign Document { get; }
    }
}
