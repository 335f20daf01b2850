/*
 * COM wrapper for the Fns report sender. It adds RunAndCheck and RunAndSend to the Run and
 * configuration members of ReportSenderService. Each method takes an untyped COM enumerable of DC
 * ids, copies it into a list of strings and hands that list to the integration service.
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
    [System.Runtime.InteropServices.Guid("68AE1084-0FD0-41bf-8685-955BF5E97B09")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class FnsReportSenderService : ReportSenderService, IFnsReportSenderService
    {
        /// <summary>
        /// The same object as the base's service, typed for the Fns-only calls.
        /// </summary>
        private readonly Integration.Services.ReportSenderServices.IFnsReportSenderService sourceService;

        private FnsReportSenderService([NotNull] Integration.Services.ReportSenderServices.IFnsReportSenderService sourceService)
            : base(sourceService)
        {
            this.sourceService = sourceService;
        }

        public void RunAndCheck(
            [MarshalAs(UnmanagedType.AsAny),
             NotNull]
            IEnumerable dcIDs
            )
        {
            // The list is built before the call, so a non-string id throws InvalidCastException
            // and the source service is never reached.
            sourceService.RunAndCheck(dcIDs.Cast<string>().ToList());
        }

        public void RunAndSend(
            [MarshalAs(UnmanagedType.AsAny),
             NotNull]
            IEnumerable dcIDs
            )
        {
            // This uses the same conversion as RunAndCheck; an empty enumerable becomes an empty
            // list and is still passed on.
            sourceService.RunAndSend(dcIDs.Cast<string>().ToList());
        }

        /// <summary>
        /// The new modifier hides ReportSenderService.Create, so calls written against this class
        /// get the Fns wrapper and the Fns interface.
        /// </summary>
        internal static new IFnsReportSenderService Create([NotNull] IService sourceService)
        {
            return new FnsReportSenderService((Integration.Services.ReportSenderServices.IFnsReportSenderService)sourceService);
        }
    }
}
