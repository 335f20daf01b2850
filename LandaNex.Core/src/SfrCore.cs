/*
 * Supplies the SFR report specifics for a DCCore registered under DCType.Sfr: creating and
 * removing report DCs and building its check, send, printed-form and docflows-list jobs. The base
 * class calls the protected factory methods, and SfrCore only decides which job type and which
 * task creator each path gets. All dependencies are stored in readonly fields at construction, and
 * none of its own state changes afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using LandaNex.Common.Tools.Attributes;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Adding;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.TaskCreators;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;

using IAccount = TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount;
using IDC = TelnoVik.GARLENOR.LandaNex.Core.Data.IDC;
using IDocumentProxy = TelnoVik.GARLENOR.LandaNex.Core.Data.IDocumentProxy;
using ISfrReportDC = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport.ISfrReportDC;
using SfrReportDocument = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport.SfrReportDocument;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    [InstanceIsThreadSafe]
    public class SfrCore : DCCore, ISfrCore
    {
        /// <summary>
        /// The DC type is fixed as Sfr and passed to the base together with the job queue editor;
        /// every other dependency is checked for null here.
        /// </summary>
        public SfrCore(
            [NotNull] IJobQueueEditor jobQueueEditor,
            [NotNull] IDCCreator dcCreator,
            [NotNull] IRequestDocflowsMetricsSender metricsSender,
            [NotNull] IAccountPackageMarkService accountPackageMarkService,
            [NotNull] IAccountPackageMarkDateTimeConverter accountPackageMarkDateTimeConverter,
            [NotNull] IAdditionalDocflowListGettingJobTasksCreator additionalDocflowListGettingJobTasksCreator,
            [NotNull] IEmptyDocflowListGettingJobTasksCreator emptyDocflowListGettingJobTasksCreator,
            [NotNull] IAdditionalDocflowListGettingJobTasksCreatorForRequest additionalDocflowListGettingJobTasksCreatorForRequest,
            [NotNull] ISfrReportUtility sfrReportUtility)
            : base(jobQueueEditor, DCType.Sfr)
        {
            this.dcCreator = dcCreator ?? throw new ArgumentNullException("dcCreator");
            this.metricsSender = metricsSender ?? throw new ArgumentNullException("metricsSender");
            this.accountPackageMarkService = accountPackageMarkService ?? throw new ArgumentNullException("accountPackageMarkService");
            this.accountPackageMarkDateTimeConverter = accountPackageMarkDateTimeConverter ?? throw new ArgumentNullException("accountPackageMarkDateTimeConverter");
            this.additionalDocflowListGettingJobTasksCreator = additionalDocflowListGettingJobTasksCreator ?? throw new ArgumentNullException("additionalDocflowListGettingJobTasksCreator");
            this.emptyDocflowListGettingJobTasksCreator = emptyDocflowListGettingJobTasksCreator ?? throw new ArgumentNullException("emptyDocflowListGettingJobTasksCreator");
            this.additionalDocflowListGettingJobTasksCreatorForRequest = additionalDocflowListGettingJobTasksCreatorForRequest ?? throw new ArgumentNullException("additionalDocflowListGettingJobTasksCreatorForRequest");
            this.sfrReportUtility = sfrReportUtility ?? throw new ArgumentNullException("sfrReportUtility");
        }

        public DCCreationResult<ISfrReportDC> CreateDCFromFile(IDocumentProxy document)
        {
            // Any exception from CreateSfr propagates to the caller, and the result is always
            // built with a null Exception.
            return new DCCreationResult<ISfrReportDC>(dcCreator.CreateSfr(document), null);
        }

        public void RemoveDC(ISfrReportDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException("dc");

            sfrReportUtility.Remove(dc);
        }

        protected override Job GetCheckJob(IDC dc)
        {
            // Any IDC that isn't an ISfrReportDC throws InvalidCastException at this cast, and the
            // same holds for the send job below.
            return new CheckSfrReportJob((ISfrReportDC)dc);
        }

        protected override Job GetSendJob(IDC dc, bool ignoreCheckErrors)
        {
            // ignoreCheckErrors is not passed on, so the send job is built the same way whatever
            // the flag says.
            return new SendSfrReportJob((ISfrReportDC)dc);
        }

        protected override IEnumerable<Job> GetRequestPrintedFormJobs(IDC dc)
        {
            // Builds one job per SfrReportDocument, carrying its Id and FormName. Select is
            // deferred, so the jobs are created only when the caller enumerates, and a DC with no
            // such documents yields none.
            return dc
                .GetDocuments<SfrReportDocument>()
                .Select(x => new RequestPrintedFormJob(dc, x.Id, x.FormName));
        }

        protected override Job CreateRetrieveLogJob(IAccount account)
        {
            // Routine retrieval goes by the account's package mark and uses the additional task
            // creator; the request variant below differs only in using the ForRequest creator.
            return new RequestDocflowsListUsingAccountPackageMarkJob(
                account, metricsSender, DCType, accountPackageMarkService, additionalDocflowListGettingJobTasksCreator, accountPackageMarkDateTimeConverter);
        }

        protected override Job CreateRetrieveAllLogJob(IAccount account)
        {
            // Full retrieval uses the last-change period job with both bounds null and the
            // empty-list task creator.
            return new RequestDocflowsListUsingLastChangeDateTimePeriodJob(account, metricsSender, DCType, null, null, emptyDocflowListGettingJobTasksCreator);
        }

        protected override IJob CreateRequestLogJob(IAccount account)
        {
            return new RequestDocflowsListUsingAccountPackageMarkJob(
                account, metricsSender, DCType, accountPackageMarkService, additionalDocflowListGettingJobTasksCreatorForRequest, accountPackageMarkDateTimeConverter);
        }

        protected override IJob CreateRequestLogJobForPeriod(IAccount account, DateTime @from, DateTime to)
        {
            // This is the same job type as full retrieval, but with the caller's bounds and the
            // ForRequest task creator, so period requests and mark-based requests share one
            // creator.
            return new RequestDocflowsListUsingLastChangeDateTimePeriodJob(account, metricsSender, DCType, @from, to, additionalDocflowListGettingJobTasksCreatorForRequest);
        }

        private readonly IDCCreator dcCreator;
        private readonly IRequestDocflowsMetricsSender metricsSender;
        private readonly IAccountPackageMarkService accountPackageMarkService;
        private readonly IAccountPackageMarkDateTimeConverter accountPackageMarkDateTimeConverter;
        private readonly IAdditionalDocflowListGettingJobTasksCreator additionalDocflowListGettingJobTasksCreator;
        private readonly IEmptyDocflowListGettingJobTasksCreator emptyDocflowListGettingJobTasksCreator;
        private readonly IAdditionalDocflowListGettingJobTasksCreatorForRequest additionalDocflowListGettingJobTasksCreatorForRequest;
        private readonly ISfrReportUtility sfrReportUtility;
    }
}
