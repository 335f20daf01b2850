/*
 * Document-circulation core for the Fns docflow type, built on BatchDcCore with DCType.Fns and an
 * IFnsReportBatchGrouper. It supplies the concrete jobs: single and batch send and check jobs, a
 * check job chosen between a synchronous API job and an asynchronous one, and printed-form
 * requests that depend on the detected report form. It also supplies log-retrieval jobs that read
 * docflow lists either by an account package mark or by a last-change period. The batch toggles
 * read settings.FnsBatchHandlingSettings when called, and DC creation is delegated to IDCCreator.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RoboContainer.Infection;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Adding;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.TaskCreators;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    [InstanceIsThreadSafe]
    public class FnsCore : BatchDcCore, IFnsCore
    {
        /// <summary>
        /// This is the constructor marked for the RoboContainer container. Every dependency is
        /// required, and a null one throws ArgumentNullException naming it; the batch grouper is
        /// passed only to the base and is not stored in this class.
        /// </summary>
        [ContainerConstructor]
        public FnsCore([NotNull] IJobQueueEditor jobQueueEditor, [NotNull] IDCCreator dcCreator, [NotNull] IFns534ReportDCUtility dcUtility, [NotNull] IFnsReportTypeDetector fnsReportTypeDetector, [NotNull] IFnsReportCheckingMethodDetector fnsReportCheckingMethodDetector, [NotNull] IRequestDocflowsMetricsSender metricsSender, [NotNull] IAccountPackageMarkService accountPackageMarkService, [NotNull] IAdditionalDocflowListGettingJobTasksCreator additionalDocflowListGettingJobTasksCreator, [NotNull] IEmptyDocflowListGettingJobTasksCreator emptyDocflowListGettingJobTasksCreator, [NotNull] IAdditionalDocflowListGettingJobTasksCreatorForRequest additionalDocflowListGettingJobTasksCreatorForRequest, [NotNull] IAccountPackageMarkDateTimeConverter accountPackageMarkDateTimeConverter, [NotNull] IFnsReportBatchGrouper dcBatchGrouper, [NotNull] IKELiteCoreSettings settings)
            : base(jobQueueEditor, DCType.Fns, dcBatchGrouper)
        {
            this.dcCreator = dcCreator ?? throw new ArgumentNullException(nameof(dcCreator));
            this.dcUtility = dcUtility ?? throw new ArgumentNullException(nameof(dcUtility));
            this.fnsReportTypeDetector = fnsReportTypeDetector ?? throw new ArgumentNullException(nameof(fnsReportTypeDetector));
            this.fnsReportCheckingMethodDetector = fnsReportCheckingMethodDetector ?? throw new ArgumentNullException(nameof(fnsReportCheckingMethodDetector));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
            this.accountPackageMarkService = accountPackageMarkService ?? throw new ArgumentNullException(nameof(accountPackageMarkService));
            this.additionalDocflowListGettingJobTasksCreator = additionalDocflowListGettingJobTasksCreator ?? throw new ArgumentNullException(nameof(additionalDocflowListGettingJobTasksCreator));
            this.emptyDocflowListGettingJobTasksCreator = emptyDocflowListGettingJobTasksCreator ?? throw new ArgumentNullException(nameof(emptyDocflowListGettingJobTasksCreator));
            this.additionalDocflowListGettingJobTasksCreatorForRequest = additionalDocflowListGettingJobTasksCreatorForRequest ?? throw new ArgumentNullException(nameof(additionalDocflowListGettingJobTasksCreatorForRequest));
            this.accountPackageMarkDateTimeConverter = accountPackageMarkDateTimeConverter ?? throw new ArgumentNullException(nameof(accountPackageMarkDateTimeConverter));
            this.settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        /// <summary>
        /// Both creation paths go straight to dcCreator.CreateFns; CreateDCFromFile differs only by
        /// returning through an out parameter and passing no user id.
        /// </summary>
        public IFns534ReportDC CreateDC(FnsDCCreationParams fnsDCCreationParams, Guid? userId = null)
        {
            return dcCreator.CreateFns(fnsDCCreationParams, userId);
        }

        public void CreateDCFromFile(FnsDCCreationParams fnsDCCreationParams, out IFns534ReportDC dc)
        {
            dc = dcCreator.CreateFns(fnsDCCreationParams);
        }

        public void ReassignDCOrganization(IFnsReportDC dc)
        {
            // Only the side effects of GetSuitableAccount matter here, since its return value is
            // discarded.
            dcUtility.GetSuitableAccount(dc, true);
        }

        /// <summary>
        /// Unlike the base CreateCheckJob, this overload validates and builds the job but does not
        /// add it to the queue, so the caller must queue it.
        /// </summary>
        public Job CreateCheckJob(IFnsReportDC dc, bool forceUseSyncCheck)
        {
            if (!CanCheck(dc))
                throw new DCActionImpossibleException(dc, "проверить");
            return GetCheckJob(dc, forceUseSyncCheck);
        }

        protected override Job GetCheckJob(IDC dc)
        {
            // This is the base-class path. The cast expects every dc given to this core to be an
            // IFnsReportDC, otherwise it throws InvalidCastException, and it never forces the
            // synchronous check.
            return GetCheckJob((IFnsReportDC) dc, false);
        }

        protected override Job GetBatchCheckJob(IDC[] dcs)
        {
            // The batch jobs wrap the whole array as IFnsReportDC, and Cast throws at the first
            // element of another type when ToArray runs.
            return new BatchFnsCheckReportAsyncJob(dcs.Cast<IFnsReportDC>().ToArray());
        }

        protected override Job GetSendJob(IDC dc, bool ignoreCheckErrors)
        {
            // ignoreCheckErrors only affects the CanSend gate in the base class; the send job is
            // built the same way either way.
            return new SendReportJob((IFnsReportDC) dc);
        }

        protected override bool BatchSendEnabled()
        {
            // Each toggle needs the general BatchHandlingEnabled switch plus its own flag, so
            // BatchHandlingEnabled true with BatchSendReportEnabled false gives false.
            return settings.FnsBatchHandlingSettings.BatchHandlingEnabled &&
                   settings.FnsBatchHandlingSettings.BatchSendReportEnabled;
        }

        protected override bool BatchCheckEnabled()
        {
            return settings.FnsBatchHandlingSettings.BatchHandlingEnabled &&
                   settings.FnsBatchHandlingSettings.BatchAsyncCheckEnabled;
        }

        protected override Job GetBatchSendJob(IDC[] dcs, bool ignoreCheckErrors)
        {
            return new BatchFnsSendReportJob(dcs.Cast<IFnsReportDC>().ToArray());
        }

        protected override IEnumerable<Job> GetRequestPrintedFormJobs(IDC dc)
        {
            var dcFns = (IFnsReportDC) dc;
            var report = dcFns.GetReport();
            // When Is2Ndfl_4_00001_OrLess holds, a Create2NdflPrintedFormJob taking only the dc is
            // used; otherwise RequestPrintedFormJob gets the report's Id and FormNameFromKnd. The
            // cast to Job lets both branches share one type, and exactly one job is returned
            // either way.
            var job = !fnsReportTypeDetector.Is2Ndfl_4_00001_OrLess(dcFns)
                          ? (Job) new RequestPrintedFormJob(dcFns, report.Id, report.FormNameFromKnd)
                          : new Create2NdflPrintedFormJob(dcFns);
            return new[] { job };
        }

        protected override Job GetRetrieveCheckResultsJob(IAccount account)
        {
            return new RetrieveCheckResultsJob(account, "Запрос результатов проверки отчетов \"ФНС\"");
        }

        protected override Job CreateRetrieveLogJob(IAccount account)
        {
            // Scheduled retrieval and the explicit request both use the account-package-mark job.
            // They differ only in the tasks creator: additionalDocflowListGettingJobTasksCreator
            // here and the ForRequest variant in CreateRequestLogJob.
            return new RequestDocflowsListUsingAccountPackageMarkJob(account, metricsSender, DCType, accountPackageMarkService, additionalDocflowListGettingJobTasksCreator, accountPackageMarkDateTimeConverter);
        }

        protected override Job CreateRetrieveAllLogJob(IAccount account)
        {
            // The full log uses the period job with null from and to and the empty-list tasks
            // creator, whereas CreateRequestLogJobForPeriod passes the caller's bounds and the
            // request tasks creator.
            return new RequestDocflowsListUsingLastChangeDateTimePeriodJob(account, metricsSender, DCType, null, null, emptyDocflowListGettingJobTasksCreator);
        }

        protected override IJob CreateRequestLogJob(IAccount account)
        {
            return new RequestDocflowsListUsingAccountPackageMarkJob(account, metricsSender, DCType, accountPackageMarkService, additionalDocflowListGettingJobTasksCreatorForRequest, accountPackageMarkDateTimeConverter);
        }

        protected override IJob CreateRequestLogJobForPeriod(IAccount account, DateTime from, DateTime to)
        {
            return new RequestDocflowsListUsingLastChangeDateTimePeriodJob(account, metricsSender, DCType, from, to, additionalDocflowListGettingJobTasksCreatorForRequest);
        }

        private IFns534ReportDC Create(FnsDCCreationParams fnsDCCreationParams, Guid? userId = null)
        {
            using (Performance.Logger("CreateFnsDC").Measure())
            {
                return dcUtility.Create(fnsDCCreationParams, userId);
            }
        }

        private Job GetCheckJob(IFnsReportDC fnsReportDC, bool forceUseSyncCheck)
        {
            // forceUseSyncCheck wins outright; otherwise the detector decides. Only when
            // UseAsyncCheck is true is CheckReportAsyncJob built, so force false with
            // UseAsyncCheck false still gives CheckReportApiV2Job.
            if(forceUseSyncCheck)
                return new CheckReportApiV2Job(fnsReportDC);
            if(!fnsReportCheckingMethodDetector.UseAsyncCheck(fnsReportDC))
                return new CheckReportApiV2Job(fnsReportDC);
            return new CheckReportAsyncJob(fnsReportDC);
        }

        private readonly IDCCreator dcCreator;
        private readonly IFns534ReportDCUtility dcUtility;
        private readonly IFnsReportTypeDetector fnsReportTypeDetector;
        private readonly IFnsReportCheckingMethodDetector fnsReportCheckingMethodDetector;
        private readonly IRequestDocflowsMetricsSender metricsSender;
        private readonly IAccountPackageMarkService accountPackageMarkService;
        private readonly IAdditionalDocflowListGettingJobTasksCreator additionalDocflowListGettingJobTasksCreator;
        private readonly IEmptyDocflowListGettingJobTasksCreator emptyDocflowListGettingJobTasksCreator;
        private readonly IAdditionalDocflowListGettingJobTasksCreatorForRequest additionalDocflowListGettingJobTasksCreatorForRequest;
        private readonly IAccountPackageMarkDateTimeConverter accountPackageMarkDateTimeConverter;
        private readonly IKELiteCoreSettings settings;
    }
}
