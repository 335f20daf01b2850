/*
 * Service-side letter report sender, not exposed to COM, that adds two send operations to
 * IReportSenderService. One is driven by a sender registration number and the other by sender and
 * receiver organization ids, and both take a topic, a body and attachment file names.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services.ReportSenderServices
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ILetterReportSenderService : IReportSenderService, IService
    {
        void RunAndCreatePfrLetter([NotNull] string senderRegNumber,
                                   [NotNull] string letterTopic,
                                   [NotNull] string letterBody,
                                   [NotNull] IEnumerable<string> attachmentsFilenames);

        void RunAndCreateLetter([NotNull] string orgId,
                                [NotNull] string receiverId,
                                [NotNull] string letterTopic,
                                [NotNull] string letterBody,
                                [NotNull] IEnumerable<string> attachmentsFilenames);
    }
}
