/*
 * Offers two ways to run the report sender and create a letter, both forwarded to
 * ReportsSenderWrapper.RunAndCreateLetter inside IntergationInvoker.Invoke. The PFR variant
 * identifies the sender by registration number alone, while the other takes an organization id and
 * a receiver id.
 */
using System.Collections.Generic;

using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.ReportSenderServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.ReportSenderServices
{
    public class LetterReportSenderService : ReportSenderService, ILetterReportSenderService
    {
        public LetterReportSenderService([NotNull] IAccountCore accountCore)
            : base(accountCore)
        {
        }

        [NotNull]
        public override string ServiceName { get { return "LetterReportSenderService"; } }

        public void RunAndCreatePfrLetter([NotNull] string senderRegNumber, [NotNull] string letterTopic, [NotNull] string letterBody, [NotNull] IEnumerable<string> attachmentsFilenames)
        {
            // The two methods call overloads of RunAndCreateLetter that differ in parameter count:
            // this one passes four arguments, the method below passes five.
            IntergationInvoker.Invoke(() => ReportsSenderWrapper.RunAndCreateLetter(senderRegNumber, letterTopic, letterBody, attachmentsFilenames));
        }

        public void RunAndCreateLetter([NotNull] string orgId, [NotNull] string receiverId, [NotNull] string letterTopic, [NotNull] string letterBody, [NotNull] IEnumerable<string> attachmentsFilenames)
        {
            IntergationInvoker.Invoke(() => ReportsSenderWrapper.RunAndCreateLetter(orgId, receiverId, letterTopic, letterBody, attachmentsFilenames));
        }
    }
}
