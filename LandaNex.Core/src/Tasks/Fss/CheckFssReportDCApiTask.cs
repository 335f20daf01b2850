/*
 * Runs the FSS report check as one job step. It loads the job's docflow, extracts the report's
 * form version and throws FssReportNotSupportedVersion when the checker does not accept that
 * version for API v2. Otherwise it creates an external API v2 service for the job's account. It
 * then passes the docflow, the account and that service's FSS docflow checker to a shared check
 * implementation, whose return value becomes the step's result.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fss
{
    using System;

    using KE.API.ExternDocflowServiceV2;

    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss.Parser;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Fss;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;

    internal class CheckFssReportDCApiTask : Task
    {
        /// <summary>
        /// Every dependency is required; a null argument throws ArgumentNullException at
        /// construction rather than later during execution.
        /// </summary>
        public CheckFssReportDCApiTask(
            [NotNull] IWebTransportFactory webTransportFactory,
            [NotNull] IFssManager dcManager,
            [NotNull] ICheckSimpleDCApiTaskImpl<IFssDC> taskImpl,
            [NotNull] IFssFormVersionChecker fssFormVersionChecker,
            [NotNull] IFssFormVersionExtractor formVersionExtractor)
        {
            this.webTransportFactory = webTransportFactory ?? throw new ArgumentNullException(nameof(webTransportFactory));
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
            this.taskImpl = taskImpl ?? throw new ArgumentNullException(nameof(taskImpl));
            this.fssFormVersionChecker = fssFormVersionChecker ?? throw new ArgumentNullException(nameof(fssFormVersionChecker));
            this.formVersionExtractor = formVersionExtractor ?? throw new ArgumentNullException(nameof(formVersionExtractor));
        }

        protected override object DoExecute(IJob job)
        {
            // The job must implement IDCJob, otherwise the cast throws InvalidCastException before
            // any check starts.
            var dc = ((IDCJob)job).GetDC<IFssDC>(this.dcManager);

            // The version is checked before the web service is created, so an unsupported report
            // stops the step before any service object exists for the account.
            var formVersion = this.formVersionExtractor.ExtractFrom(dc.GetReport());
            if (!this.fssFormVersionChecker.IsDcApiV2FormVersion(formVersion))
            {
                throw new FssReportNotSupportedVersion();
            }

            var account = job.GetAccount();
            // The same account is used to build the service and is passed on to the shared
            // implementation, so both work under one account.
            var serviceV2 = this.webTransportFactory.CreateExternApiV2Service(account);
            var fssDocflowChecker = serviceV2.FssReportDocflowChecker;
            return this.taskImpl.DoExecute(
                dc,
                account,
                fssDocflowChecker);
        }

        private readonly IWebTransportFactory webTransportFactory;
        private readonly IFssManager dcManager;

        private readonly ICheckSimpleDCApiTaskImpl<IFssDC> taskImpl;
        private readonly IFssFormVersionChecker fssFormVersionChecker;
        private readonly IFssFormVersionExtractor formVersionExtractor;
    }
}
