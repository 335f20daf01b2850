/*
 * Provides the Fss report-type hooks of the shared document-circulation core, whose base is tied
 * to DCType.Fss. Each override only builds the job that the base class enqueues, so check, send,
 * printed-form and docflow-list requests all get Fss-specific jobs. Every dependency is checked
 * for null in the constructor and kept read-only. The list jobs use the same metrics sender and
 * report type. Incremental listing also uses the account package mark service, its time converter
 * and the additional-tasks creator. Listings by period use the empty-list tasks creator instead.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Adding;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.TaskCreators;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fss;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class FssCore : DCCore, IFssCore
    {
        public FssCore([NotNull] IJobQueueEditor jobQueueEditor,
                       [NotNull] IDCCreator dcCreator,
                       [NotNull] IRequestDocflowsMetricsSender requestDocflowsMetricsSender,
                       [NotNull] IAccountPackageMarkService accountPackageMarkService,
                       [NotNull] IAdditionalDocflowListGettingJobTasksCreator additionalDocflowListGettingJobTasksCreator,
                       [NotNull] IEmptyDocflowListGettingJobTasksCreator emptyDocflowListGettingJobTasksCreator,
                       [NotNull] IAccountPackageMarkDateTimeConverter accountPackageMarkDateTimeConverter)
            : base(jobQueueEditor, DCType.Fss)
        {
            this.dcCreator = dcCreator ?? throw new ArgumentNullException(nameof(dcCreator));
            metricsSender = requestDocflowsMetricsSender ?? throw new ArgumentNullException(nameof(requestDocflowsMetricsSender));
            this.accountPackageMarkService = accountPackageMarkService ?? throw new ArgumentNullException(nameof(accountPackageMarkService));
            this.additionalDocflowListGettingJobTasksCreator = additionalDocflowListGettingJobTasksCreator ??
                                                               throw new ArgumentNullException(nameof(additionalDocflowListGettingJobTasksCreator));
            this.emptyDocflowListGettingJobTasksCreator = emptyDocflowListGettingJobTasksCreator ??
                                                          throw new ArgumentNullException(nameof(emptyDocflowListGettingJobTasksCreator));
            this.accountPackageMarkDateTimeConverter = accountPackageMarkDateTimeConverter ?? throw new ArgumentNullException(nameof(accountPackageMarkDateTimeConverter));
        }

        /// <summary>
        /// Loads an Fss document circulation from a file through the injected creator.
        /// </summary>
        public IFssDC CreateDCFromFile(string filename)
        {
            return dcCreator.CreateFss(filename);
        }

        protected override Job GetCheckJob(IDC dc)
        {
            // The base class is expected to pass only Fss circulations; another IDC type would
            // fail the cast here.
            return new CheckFssReportDCApiJob((IFssDC)dc);
        }

        protected override Job GetSendJob(IDC dc, bool ignoreCheckErrors)
        {
            return new SendFssReportJob((IFssDC)dc);
        }

        protected override IEnumerable<Job> GetRequestPrintedFormJobs(IDC dc)
        {
            // A single printed-form request is made for the report document, identified by its id
            // and labelled with the form name.
            IFssReportDocument report = ((IFssDC)dc).GetReport();
            var job = new RequestPrintedFormJob(dc, report.Id, "4-ФСС");
            return new[] {job};
        }

        protected override Job CreateRetrieveLogJob(IAccount account)
        {
            // Incremental listing keyed on the account's package mark; the mark service and
            // converter track where the last listing stopped.
            return new RequestDocflowsListUsingAccountPackageMarkJob(account, metricsSender, DCType, accountPackageMarkService, additionalDocflowListGettingJobTasksCreator, accountPackageMarkDateTimeConverter);
        }

        protected override Job CreateRetrieveAllLogJob(IAccount account)
        {
            // Null bounds on both ends ask for the whole docflow list by last-change time, with no
            // extra follow-up tasks.
            return new RequestDocflowsListUsingLastChangeDateTimePeriodJob(account, metricsSender, DCType, fromDate : null, toDate : null, tasksCreator : emptyDocflowListGettingJobTasksCreator);
        }

        protected override IJob CreateRequestLogJob(IAccount account)
        {
            // A plain log request is the same incremental, mark-based job as the retrieve-log
            // hook.
            return CreateRetrieveLogJob(account);
        }

        protected override IJob CreateRequestLogJobForPeriod(IAccount account, DateTime from, DateTime to)
        {
            // Lists docflows changed between the given dates, with the same empty-list tasks
            // creator as the full listing.
            return new RequestDocflowsListUsingLastChangeDateTimePeriodJob(account, metricsSender, DCType, from, to, emptyDocflowListGettingJobTasksCreator);
        }

        private readonly IDCCreator dcCreator;
        private readonly IRequestDocflowsMetricsSender metricsSender;
        private readonly IAccountPackageMarkService accountPackageMarkService;
        private readonly IAdditionalDocflowListGettingJobTasksCreator additionalDocflowListGettingJobTasksCreator;
        private readonly IEmptyDocflowListGettingJobTasksCreator emptyDocflowListGettingJobTasksCreator;
        private readonly IAccountPackageMarkDateTimeConverter accountPackageMarkDateTimeConverter;
    }
}
