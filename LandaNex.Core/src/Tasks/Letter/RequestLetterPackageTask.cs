/*
 * Letter package request task that runs the shared format-4 request logic and reports Fns705
 * metrics for every attempt, successful or failed.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.Fns705;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Letter;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter
{
    public class RequestLetterPackageTask : RequestPackageFormat4TaskBase
    {
        public RequestLetterPackageTask(IDCManager dcManager, IBadTransactionInfoManager badTransactionInfoManager, IDCOrganizationChecker dcOrganizationChecker, ILetterPackageFormat4Requester packageFormat4Requester, ILetterPackageReceiver packageReceiver, IReceivedPackageManager receivedPackageManager, IFns705MetricsSender fns705MetricsSender)
            : base(dcManager, badTransactionInfoManager, dcOrganizationChecker, packageFormat4Requester, packageReceiver, receivedPackageManager)
        {
            this.fns705MetricsSender = fns705MetricsSender;
        }

        protected override object DoExecute(IJob job)
        {
            // The caught exception is kept only for the metrics call. It is rethrown with a bare
            // throw, so the original stack is preserved.
            Exception exception = null;
            try
            {
                return base.DoExecute(job);
            }
            catch (Exception e)
            {
                exception = e;
                throw;
            }
            finally
            {
                // This runs in finally, after either outcome, and the cast assumes the job
                // implements IRequestPackageJob. Whether PackageMark is null is sent as a flag
                // alongside the account and any exception.
                var requestPackageJob = (IRequestPackageJob)job;
                fns705MetricsSender.SubmitPackageRequestMetrics(MetricsConstant.Event.Category.Fns705Letters, job.GetAccount(), requestPackageJob.PackageMark == null, exception);
            }
        }


        private readonly IFns705MetricsSender fns705MetricsSender;
    }
}
