/*
 * Supplies the Stat report docflow variant of DCCore: it creates Stat docflows from files and,
 * through its overrides, builds the jobs to check, send, request printed forms for and fetch
 * docflow lists. The base gets the job queue editor and DCType.Stat; the other services are kept
 * only to build list-fetch jobs and to create docflows. Account-package-mark fetches use the
 * additional-list task creator and whole-log fetches use the empty-list creator, while both
 * request-log methods throw NotSupportedException.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Adding;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.TaskCreators;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class StatCore : DCCore, IStatCore
    {
        /// <summary>
        /// Dependencies other than jobQueueEditor are null-checked in order, throwing
        /// ArgumentNullException for the first null one.
        /// </summary>
        public StatCore([NotNull] IJobQueueEditor jobQueueEditor,
                        [NotNull] IDCCreator dcCreator,
                        [NotNull] IRequestDocflowsMetricsSender metricsSender,
                        [NotNull] IAccountPackageMarkService accountPackageMarkService,
                        [NotNull] IAdditionalDocflowListGettingJobTasksCreator additionalDocflowListGettingJobTasksCreator,
                        [NotNull] IEmptyDocflowListGettingJobTasksCreator emptyDocflowListGettingJobTasksCreator, 
                        [NotNull] IAccountPackageMarkDateTimeConverter accountPackageMarkDateTimeConverter)
            : base(jobQueueEditor, DCType.Stat)
        {
            this.dcCreator = dcCreator ?? throw new ArgumentNullException(nameof(dcCreator));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
            this.accountPackageMarkService = accountPackageMarkService ?? throw new ArgumentNullException(nameof(accountPackageMarkService));
            this.additionalDocflowListGettingJobTasksCreator = additionalDocflowListGettingJobTasksCreator ?? throw new ArgumentNullException(nameof(additionalDocflowListGettingJobTasksCreator));
            this.emptyDocflowListGettingJobTasksCreator = emptyDocflowListGettingJobTasksCreator ?? throw new ArgumentNullException(nameof(emptyDocflowListGettingJobTasksCreator));
            this.accountPackageMarkDateTimeConverter = accountPackageMarkDateTimeConverter ?? throw new ArgumentNullException(nameof(accountPackageMarkDateTimeConverter));
        }

        /// <summary>
        /// Unlike the Ion variant, creation errors are not wrapped in a result: any exception from
        /// CreateStat reaches the caller.
        /// </summary>
        public IStatReportDC CreateDCFromFile(string filename)
        {
            return dcCreator.CreateStat(filename);
        }

        protected override Job GetCheckJob(IDC dc)
        {
            return new CheckStatReportJob((IStatReportDC) dc);
        }

        /// <summary>
        /// The flag picks the job: false gives the ordinary send job, true gives the job that sends
        /// despite check errors.
        /// </summary>
        protected override Job GetSendJob(IDC dc, bool ignoreCheckErrors)
        {
            if(!ignoreCheckErrors)
                return new SendStatReportJob((IStatReportDC) dc);
            return new SendStatReportWithCheckErrorsJob((IStatReportDC) dc);
        }

        /// <summary>
        /// Builds exactly one request job, for the docflow's report, identified by its Id and
        /// FormName; the last argument is null.
        /// </summary>
        protected override IEnumerable<Job> GetRequestPrintedFormJobs(IDC dc)
        {
            var doc = ((IStatReportDC) dc).GetReport();
            var job = new RequestPrintedFormJob(dc, doc.Id, doc.FormName, null);
            return new[] {job};
        }

        /// <summary>
        /// Same incremental fetch setup as the Ion variant: the package mark service, its converter
        /// and the additional-list task creator.
        /// </summary>
        protected override Job CreateRetrieveLogJob(IAccount account)
        {
            return new RequestDocflowsListUsingAccountPackageMarkJob(account, metricsSender, DCType, accountPackageMarkService, additionalDocflowListGettingJobTasksCreator, accountPackageMarkDateTimeConverter);
        }

        /// <summary>
        /// Null period bounds with the empty-list task creator.
        /// </summary>
        protected override Job CreateRetrieveAllLogJob(IAccount account)
        {
            return new RequestDocflowsListUsingLastChangeDateTimePeriodJob(account, metricsSender, DCType, null, null, emptyDocflowListGettingJobTasksCreator);
        }

        /// <summary>
        /// Neither plain nor period log requests exist for Stat docflows; both throw.
        /// </summary>
        protected override IJob CreateRequestLogJob(IAccount account)
        {
            throw new NotSupportedException();
        }

        protected override IJob CreateRequestLogJobForPeriod(IAccount account, DateTime @from, DateTime to)
        {
            throw new NotSupportedException();
        }

        private readonly IDCCreator dcCreator;
        private readonly IRequestDocflowsMetricsSender metricsSender;
        private readonly IAccountPackageMarkService accountPackageMarkService;
        private readonly IAdditionalDocflowListGettingJobTasksCreator additionalDocflowListGettingJobTasksCreator;
        private readonly IEmptyDocflowListGettingJobTasksCreator emptyDocflowListGettingJobTasksCreator;
        private readonly IAccountPackageMarkDateTimeConverter accountPackageMarkDateTimeConverter;
    }
}
