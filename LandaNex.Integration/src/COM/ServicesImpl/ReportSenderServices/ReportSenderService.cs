/*
 * COM wrapper base for report senders. It passes the service name, the configuration check, the
 * configurator launch and the run straight to the integration service. Unlike DCServiceBase, it is
 * COM-visible with its own class id and a static Create. The Fns and Pfr senders reuse its
 * constructor and hide Create with their own.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.ReportSenderServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl.ReportSenderServices
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("C1469C8B-C0FD-4b16-8E0B-E0B396217DBA")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class ReportSenderService : IReportSenderService
    {
        private readonly Integration.Services.ReportSenderServices.IReportSenderService sourceService;

        /// <summary>
        /// Protected, so instances come only from Create or from derived senders.
        /// </summary>
        protected ReportSenderService([NotNull] Integration.Services.ReportSenderServices.IReportSenderService sourceService)
        {
            this.sourceService = sourceService;
        }

        [NotNull]
        public string ServiceName { get { return sourceService.ServiceName; } }

        public bool NeedConfiguration()
        {
            // This only reports the source's answer. Run does not check it or call RunConfigurator
            // itself.
            return sourceService.NeedConfiguration();
        }

        public void RunConfigurator()
        {
            sourceService.RunConfigurator();
        }

        public void Run()
        {
            sourceService.Run();
        }

        internal static IReportSenderService Create([NotNull] IService sourceService)
        {
            // The cast throws InvalidCastException when the service does not implement the
            // integration IReportSenderService.
            return new ReportSenderService((Integration.Services.ReportSenderServices.IReportSenderService)sourceService);
        }
    }
}
