/*
 * Handles the PFR document circulation type. It creates report circulations from document files
 * through the creator service, and reassigns subjects or removes circulations through the report
 * utility. It also overrides DCCore's job factories with PFR-specific check, send and printed-form
 * jobs. For docflow-list retrieval it chooses between package-mark-based and period-based jobs,
 * each paired with a specific task creator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Adding;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.TaskCreators;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Tools;
using LandaNex.Common.Tools.Attributes;
using JetBrains.Annotations;
using RoboContainer.Infection;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    [InstanceIsThreadSafe]
    public class PfrCore : DCCore, IPfrCore
    {
        /// <summary>
        /// jobQueueEditor goes to the base together with DCType.Pfr. Every other dependency is
        /// null-checked here, so a missing one fails construction with an ArgumentNullException
        /// naming it.
        /// </summary>
        [ContainerConstructor]
        public PfrCore([NotNull] IJobQueueEditor jobQueueEditor,
                       [NotNull] IDCCreator dcCreator,
                       [NotNull] IPFRReportUtility pfrReportUtility,
                       [NotNull] IRequestDocflowsMetricsSender metricsSender,
                       [NotNull] IAccountPackageMarkService accountPackageMarkService,
                       [NotNull] IAdditionalDocflowListGettingJobTasksCreator additionalDocflowListGettingJobTasksCreator,
                       [NotNull] IEmptyDocflowListGettingJobTasksCreator emptyDocflowListGettingJobTasksCreator,
                       [NotNull] IAdditionalDocflowListGettingJobTasksCreatorForRequest additionalDocflowListGettingJobTasksCreatorForRequest,
                       [NotNull] IAccountPackageMarkDateTimeConverter accountPackageMarkDateTimeConverter)
            : base(jobQueueEditor, DCType.Pfr)
        {
            this.dcCreator = dcCreator ?? throw new ArgumentNullException(nameof(dcCreator));
            this.pfrReportUtility = pfrReportUtility ?? throw new ArgumentNullException(nameof(pfrReportUtility));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
            this.accountPackageMarkService = accountPackageMarkService ?? throw new ArgumentNullException(nameof(accountPackageMarkService));
            this.additionalDocflowListGettingJobTasksCreator = additionalDocflowListGettingJobTasksCreator ?? throw new ArgumentNullException(nameof(additionalDocflowListGettingJobTasksCreator));
            this.emptyDocflowListGettingJobTasksCreator = emptyDocflowListGettingJobTasksCreator ?? throw new ArgumentNullException(nameof(emptyDocflowListGettingJobTasksCreator));
            this.additionalDocflowListGettingJobTasksCreatorForRequest = additionalDocflowListGettingJobTasksCreatorForRequest ?? throw new ArgumentNullException(nameof(additionalDocflowListGettingJobTasksCreatorForRequest));
            this.accountPackageMarkDateTimeConverter = accountPackageMarkDateTimeConverter ?? throw new ArgumentNullException(nameof(accountPackageMarkDateTimeConverter));
        }

        /// <summary>
        /// The false flag is the only difference from CreateAndReassignDCFromFiles, which passes
        /// true to the same CreatePfr overload.
        /// </summary>
        public IPFRReportDC CreateDCFromFiles([NotNull] IEnumerable<IDocumentProxy> bunches, [NotNull] IEnumerable<IFileDocumentProxy> attachments)
        {
            return dcCreator.CreatePfr(bunches, attachments, false);
        }

        /// <summary>
        /// A null dc is rejected here before it reaches the utility; useInnKppSearch is passed
        /// through unchanged.
        /// </summary>
        public void ReassignDCOrganization([NotNull] IPFRReportDC dc, bool useInnKppSearch)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            pfrReportUtility.AssignSubjects(dc, useInnKppSearch);
        }

        public void RemoveDC([NotNull] IPFRReportDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            pfrReportUtility.Remove(dc);
        }

        public IPFRReportDC CreateAndReassignDCFromFiles([NotNull] IEnumerable<IDocumentProxy> bunches, [NotNull] IEnumerable<IFileDocumentProxy> attachments)
        {
            return dcCreator.CreatePfr(bunches, attachments, true);
        }

        /// <summary>
        /// Uses a separate CreatePfr overload that takes bunches and protocols as arrays and has no
        /// reassign flag.
        /// </summary>
        public IPFRReportDC CreateDCFromFiles(IDocumentProxy[] bunches, IDocumentProxy[] protocols, IEnumerable<IFileDocumentProxy> attachments)
        {
            return dcCreator.CreatePfr(bunches, protocols, attachments);
        }

        /// <summary>
        /// The cast throws InvalidCastException for a dc that is not an IPFRReportDC; the job's
        /// second argument is always null here.
        /// </summary>
        protected override Job GetCheckJob(IDC dc)
        {
            return new CheckPfrDCJob((IPFRReportDC)dc, null);
        }

        /// <summary>
        /// Casts to the concrete PFRReportDC class, so a dc implementing IPFRReportDC through
        /// another class fails here even though GetCheckJob accepts it.
        /// </summary>
        protected override Job GetSendJob(IDC dc, bool ignoreCheckErrors)
        {
            return new SendPFRReportJob((PFRReportDC)dc);
        }

        /// <summary>
        /// Lazily yields one RequestPrintedFormJob per PFRBunchDocument, carrying its Id and
        /// FormName. A dc with three bunch documents gives three jobs, and none is built until the
        /// sequence is enumerated.
        /// </summary>
        protected override IEnumerable<Job> GetRequestPrintedFormJobs(IDC dc)
        {
            return dc.GetDocuments<PFRBunchDocument>().Select(x => new RequestPrintedFormJob(dc, x.Id, x.FormName, null));
        }

        /// <summary>
        /// Package-mark-based retrieval with the standard additional task creator;
        /// CreateRequestLogJob builds the same job type with the request-specific creator instead.
        /// </summary>
        protected override Job CreateRetrieveLogJob(IAccount account)
        {
            return new RequestDocflowsListUsingAccountPackageMarkJob(account, metricsSender, DCType, accountPackageMarkService, additionalDocflowListGettingJobTasksCreator, accountPackageMarkDateTimeConverter);
        }

        protected override Job CreateRetrieveAllLogJob(IAccount account)
        {
            // Passes null from and to with the empty-list task creator.
            // CreateRequestLogJobForPeriod, by contrast, passes explicit bounds and the
            // request-specific creator.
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

        private IPFRReportDC Create([NotNull] IEnumerable<IDocumentProxy> bunches, [NotNull] IEnumerable<IFileDocumentProxy> attachments)
        {
            return pfrReportUtility.Create(bunches.Select(proxy => new LandaNexTuple<IDocumentProxy, IDocumentProxy>(proxy, null)).ToArray(), attachments);
        }

        /// <summary>
        /// All set once in the constructor; the three task creators are picked per job factory
        /// above.
        /// </summary>
        private readonly IDCCreator dcCreator;
        private readonly IPFRReportUtility pfrReportUtility;
        private readonly IRequestDocflowsMetricsSender metricsSender;
        private readonly IAccountPackageMarkService accountPackageMarkService;
        private readonly IAdditionalDocflowListGettingJobTasksCreator additionalDocflowListGettingJobTasksCreator;
        private readonly IEmptyDocflowListGettingJobTasksCreator emptyDocflowListGettingJobTasksCreator;
        private readonly IAdditionalDocflowListGettingJobTasksCreatorForRequest additionalDocflowListGettingJobTasksCreatorForRequest;
        private readonly IAccountPackageMarkDateTimeConverter accountPackageMarkDateTimeConverter;
    }
}
