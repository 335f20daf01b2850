/*
 * A check-report task that never waits for the check to finish. It reuses all of
 * CheckReportApiV2TaskBase and only picks the AbsolutelyAsync policy.
 */
using KE.API.ExternDocflowServiceV2;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    class CheckReportApiV2AsyncTask : CheckReportApiV2TaskBase
    {
        public CheckReportApiV2AsyncTask(IWebTransportFactory webTransportFactory,
                                         IFns534ReportManager dcManager,
                                         ICheckReportApiV2TaskImpl checkReportApiV2TaskImpl)
            : base(webTransportFactory, dcManager, checkReportApiV2TaskImpl)
        {
        }

        /// <summary>
        /// With AbsolutelyAsync the implementation skips waiting, so a check that is still
        /// executing when created goes straight to an async task.
        /// </summary>
        protected override CheckAsyncPolicy UseAsyncCheck()
        {
            return CheckAsyncPolicy.AbsolutelyAsync;
        }
    }
}
