/*
 * Base for the report-sending services. It holds the account core and wrappers around two external
 * programs: ReportsSender.exe, and a configurator driven through ConfiguratorWrapper.
 * NeedConfiguration inspects the accounts, RunConfigurator starts the configurator, and Run starts
 * ReportsSender without arguments. Subclasses reach the sender wrapper through a protected
 * property to add their own command lines.
 */
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.ReportSenderServices;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.ReportsSender.Tools;
using IService = TelnoVik.GARLENOR.LandaNex.Integration.Services.IService;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.ReportSenderServices
{
    [ComVisible(false)]
    public class ReportSenderService : IReportSenderService
    {
        public ReportSenderService([NotNull] IAccountCore accountCore)
        {
            this.accountCore = accountCore;
            // Created once here and shared by every call from this service and its subclasses.
            ReportsSenderWrapper = new ReportsSenderWrapper();
            configuratorWrapper = new ConfiguratorWrapper();
        }

        public bool NeedConfiguration()
        {
            return IntergationInvoker.Invoke(() =>
                                             {
                                                 var allAccounts = accountCore.GetAllAccounts();
                                                 var activeAccounts = accountCore.GetActiveAccounts();
                                                 // The check is built from both the full and the
                                                 // active account lists.
                                                 var reportsSenderProblems = new AccountsHasNoProblem(allAccounts, activeAccounts);
                                                 // Configuration is reported as needed when
                                                 // AccountsHasNoProblem is not true.
                                                 return !reportsSenderProblems.IsTrue;
                                             });
        }

        public void RunConfigurator()
        {
            IntergationInvoker.Invoke(() => configuratorWrapper.Run(false));
        }

        public void Run()
        {
            IntergationInvoker.Invoke(() => ReportsSenderWrapper.Run());
        }

        /// <summary>
        /// Virtual, so each subclass reports its own name.
        /// </summary>
        [NotNull]
        public virtual string ServiceName
        {
            get { return "ReportSenderService"; }
        }

        /// <summary>
        /// The setter is private, so subclasses can use the wrapper but cannot replace it.
        /// </summary>
        protected ReportsSenderWrapper ReportsSenderWrapper { get; private set; }
        private readonly IAccountCore accountCore;
        private readonly ConfiguratorWrapper configuratorWrapper;
    }
}
