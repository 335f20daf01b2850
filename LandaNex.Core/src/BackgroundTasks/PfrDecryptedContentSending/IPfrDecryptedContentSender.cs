/*
 * Sends decrypted content for one document that carries a decrypted-content-sent sign. The caller
 * supplies its account, organization id and DC, and all reference arguments must be non-null.
 */
using System;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending
{
    public interface IPfrDecryptedContentSender
    {
        void SendFor([NotNull] IHasDecryptedContentSentSign document, [NotNull] IAccount account, Guid organizationId, [NotNull] IDC dc);
    }
}
