/*
 * Adds one launch of ReportsSender.exe that passes bunch file names and attachment file names
 * through to ReportsSenderWrapper. It runs inside IntergationInvoker.Invoke.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.ReportSenderServices;
using IService = TelnoVik.GARLENOR.LandaNex.Integration.Services.IService;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.ReportSenderServices
{
    [ComVisible(false)]
    public class PfrReportSenderService : ReportSenderService, IPfrReportSenderService
    {
        public PfrReportSenderService([NotNull] IAccountCore accountCore)
            : base(accountCore)
        {
        }

        [NotNull]
        public override string ServiceName
        {
            get { return "PfrReportSenderService"; }
        }

        public void RunAndAddPfrBunches(
            [NotNull] IEnumerable<string> bunchesFilenames,
            [NotNull] IEnumerable<string> attachmentsFilenames)
        {
            // The two-argument wrapper overload passes null for both the protocols and the
            // version. No checkXmlProtocols or checkXmlVersion token is emitted, so no count check
            // is made.
            IntergationInvoker.Invoke(() => ReportsSenderWrapper.RunAndAddPfrBunches(bunchesFilenames, attachmentsFilenames));
        }
    }
}
