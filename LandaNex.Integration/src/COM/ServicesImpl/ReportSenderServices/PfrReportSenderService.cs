/*
 * COM wrapper for the Pfr report sender. It adds RunAndAddPfrBunches to the members of
 * ReportSenderService. Bunch file names and attachment file names arrive as untyped COM
 * enumerables, are copied into string lists and are then passed to the integration service.
 */
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.ReportSenderServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl.ReportSenderServices
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("64554418-518F-4a8a-BB37-FE43DDDC7646")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class PfrReportSenderService : ReportSenderService, IPfrReportSenderService
    {
        /// <summary>
        /// The same object as the base's service, typed for the Pfr-only call.
        /// </summary>
        private readonly Integration.Services.ReportSenderServices.IPfrReportSenderService sourceService;

        private PfrReportSenderService(
            [NotNull] Integration.Services.ReportSenderServices.IPfrReportSenderService sourceService)
            : base(sourceService)
        {
            this.sourceService = sourceService;
        }

        public void RunAndAddPfrBunches(
            [MarshalAs(UnmanagedType.AsAny),
             NotNull]
            IEnumerable bunchesFilenames,
            [MarshalAs(UnmanagedType.AsAny),
             NotNull]
            IEnumerable attachmentsFilenames
            )
        {
            // Both lists are materialised before the call, bunches first. A non-string element in
            // either throws InvalidCastException, and the source service is then not called.
            sourceService.RunAndAddPfrBunches(bunchesFilenames.Cast<string>().ToList(), attachmentsFilenames.Cast<string>().ToList());
        }

        internal static new IPfrReportSenderService Create([NotNull] IService sourceService)
        {
            // This hides the base Create. Like the base, it casts the general service and throws
            // InvalidCastException on a mismatched type.
            return new PfrReportSenderService((Integration.Services.ReportSenderServices.IPfrReportSenderService)sourceService);
        }
    }
}
