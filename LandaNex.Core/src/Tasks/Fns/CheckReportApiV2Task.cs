/*
 * Tasks that run a report check through the external docflow API v2. CheckReportApiV2TaskBase
 * resolves the job's DC and account, builds a docflow checker for that account, and delegates to
 * ICheckReportApiV2TaskImpl. It passes the policy that each subclass returns from UseAsyncCheck.
 * CheckReportApiV2Task uses SyncThenAsync: it waits for the check first and falls back to an async
 * task only if the check is still running.
 */
using System;

using KE.API.ExternDocflowServiceV2;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    // ReSharper disable once InconsistentNaming
    class CheckReportApiV2Task : CheckReportApiV2TaskBase
    {
        public CheckReportApiV2Task(IWebTransportFactory webTransportFactory,
                                    IFns534ReportManager dcManager,
                                    ICheckReportApiV2TaskImpl checkReportApiV2TaskImpl)
            : base(webTransportFactory, dcManager, checkReportApiV2TaskImpl)
        {
        }

        /// <summary>
        /// Under SyncThenAsync the implementation waits through the woodpecker. If the check is
        /// still executing, it queues an async task instead of throwing.
        /// </summary>
        protected override CheckAsyncPolicy UseAsyncCheck()
        {
            return CheckAsyncPolicy.SyncThenAsync;
        }
    }

    /// <summary>
    /// Shared execution for the sync and async variants, which differ only in the policy they
    /// return.
    /// </summary>
    abstract class CheckReportApiV2TaskBase : Task
    {
        protected CheckReportApiV2TaskBase([NotNull] IWebTransportFactory webTransportFactory,
                                           [NotNull] IFns534ReportManager dcManager,
                                           [NotNull] ICheckReportApiV2TaskImpl checkReportApiV2TaskImpl)
        {
            this.webTransportFactory = webTransportFactory ?? throw new ArgumentNullException(nameof(webTransportFactory));
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
            this.checkReportApiV2TaskImpl = checkReportApiV2TaskImpl ?? throw new ArgumentNullException(nameof(checkReportApiV2TaskImpl));
        }

        protected override object DoExecute(IJob job)
        {
            // The cast assumes the job is an IDCJob; any other job raises InvalidCastException
            // here.
            var dc = ((IDCJob)job).GetDC<IFns534ReportDC>(dcManager);
            var account = job.GetAccount();

            // The API service is requested on each execution for this job's account, and only its
            // Fns534ReportDocflowChecker is used.
            var docflowChecker = webTransportFactory.CreateExternApiV2Service(account).Fns534ReportDocflowChecker;

            var asyncPolicy = UseAsyncCheck();

            // The result is the AsyncTask from the implementation, or null when the results were
            // loaded right away.
            return checkReportApiV2TaskImpl.DoExecute(account, dc, docflowChecker, asyncPolicy);
        }

        protected abstract CheckAsyncPolicy UseAsyncCheck();

        private readonly ICheckReportApiV2TaskImpl checkReportApiV2TaskImpl;
        private readonly IWebTransportFactory webTransportFactory;
        private readonly IFns534ReportManager dcManager;
    }
}
