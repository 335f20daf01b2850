/*
 * Supplies the Fns534 submission pieces that BatchDcCore and DCCore leave abstract: the job
 * objects for single and batch sending and checking, the printed-form request, and the jobs that
 * fetch docflow lists. BatchDcCore asks BatchSendEnabled and BatchCheckEnabled whether to batch,
 * then calls GetBatchSendJob or GetBatchCheckJob for groups of two or more dcs. Retrieval jobs
 * come in two kinds. The regular and request-log paths build the account-package-mark job. The
 * full and period paths build the last-change-period job with the empty-list task creator.
 * CreateDCFromFile wraps dcCreator and returns any exception in the result instead of throwing.
 * Every job receives the injected dependencies and the fixed DCType, and this class keeps no other
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Adding;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Checking;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Sending;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    /// <summary>
    /// Fns534 submission flavour of BatchDcCore: batch send and check are governed by
    /// FnsSubmissionBatchHandlingSettings, and docflow lists are requested by account package mark.
    /// </summary>
    public class Fns534SubmissionDCCore : BatchDcCore, IFns534SubmissionDCCore
    {
        /// <summary>
        /// The dc type is fixed to Fns534Submission here, and DCType is later passed into every
        /// retrieval job this class builds. The grouper is handed straight to BatchDcCore, which
        /// stores it for splitting dcs into batches.
        /// </summary>
        public Fns534SubmissionDCCore([NotNull] IJobQueueEditor jobQueueEditor,
                                      [NotNull] IDCCreator dcCreator,
                                      [NotNull] IRequestDocflowsMetricsSender metricsSender,
                                      [NotNull] IAccountPackageMarkService accountPackageMarkService,
                                      [NotNull] Docflows.Receiving.Jobs.DocflowsList.TaskCreators.IAdditionalDocflowListGettingJobTasksCreator additionalDocflowListGettingJobTasksCreator,
                                      [NotNull] Docflows.Receiving.Jobs.DocflowsList.TaskCreators.IEmptyDocflowListGettingJobTasksCreator emptyDocflowListGettingJobTasksCreator,
                                      [NotNull] IAccountPackageMarkDateTimeConverter accountPackageMarkDateTimeConverter,
                                      [NotNull] IFns534SubmissionBatchGrouper dcBatchGrouper,
                                      [NotNull] IKELiteCoreSettings settings)
            : base(jobQueueEditor, DCType.Fns534Submission, dcBatchGrouper)
        {
            // Each of these six dependencies throws ArgumentNullException at construction, naming
            // the missing parameter, so a bad wiring fails early.
            this.dcCreator = dcCreator ?? throw new ArgumentNullException(nameof(dcCreator));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
            this.accountPackageMarkService = accountPackageMarkService ?? throw new ArgumentNullException(nameof(accountPackageMarkService));
            this.additionalDocflowListGettingJobTasksCreator = additionalDocflowListGettingJobTasksCreator ?? throw new ArgumentNullException(nameof(additionalDocflowListGettingJobTasksCreator));
            this.emptyDocflowListGettingJobTasksCreator = emptyDocflowListGettingJobTasksCreator ?? throw new ArgumentNullException(nameof(emptyDocflowListGettingJobTasksCreator));
            this.accountPackageMarkDateTimeConverter = accountPackageMarkDateTimeConverter ?? throw new ArgumentNullException(nameof(accountPackageMarkDateTimeConverter));
            // Unlike the other dependencies, settings is not null-checked here; a null fails only
            // when a batch setting is first read.
            this.settings = settings;
        }

        public DCCreationResult<IFns534SubmissionDC> CreateDCFromFile(Fns534SubmissionDCCreationParams fnsDCCreationParams)
        {
            // dc is declared outside the try so a partly created dc can be returned with the
            // exception; failures never propagate, the caller must inspect the result.
            IFns534SubmissionDC dc = null;
            try
            {
                dc = dcCreator.CreateSubmission(fnsDCCreationParams);
                return new DCCreationResult<IFns534SubmissionDC>(dc, null);
            }
            catch(Exception ex)
            {
                // A failure inside CreateSubmission leaves dc null, because the assignment never
                // happens. dc is non-null here only if building the success result itself threw.
                return new DCCreationResult<IFns534SubmissionDC>(dc, ex);
            }
        }

        /// <summary>
        /// The settings are read on each call rather than cached in this class.
        /// </summary>
        protected override bool BatchSendEnabled()
        {
            // Both the general batch switch and the sending-specific switch must be on.
            return settings.FnsSubmissionBatchHandlingSettings.BatchHandlingEnabled
                   && settings.FnsSubmissionBatchHandlingSettings.BatchSendingEnabled;
        }

        protected override bool BatchCheckEnabled()
        {
            // Both the general batch switch and the check-specific switch must be on.
            return settings.FnsSubmissionBatchHandlingSettings.BatchHandlingEnabled
                   && settings.FnsSubmissionBatchHandlingSettings.BatchCheckEnabled;
        }

        /// <summary>
        /// ignoreCheckErrors is not forwarded to the batch job either; BatchDcCore has already
        /// applied it when testing CanSend for every dc in the batch.
        /// </summary>
        protected override Job GetBatchSendJob(IDC[] dcs, bool ignoreCheckErrors)
        {
            // The casts throw InvalidCastException if any dc is not an IFns534SubmissionDC.
            return new BatchFns534SubmissionSendJob(dcs.Cast<IFns534SubmissionDC>().ToArray());
        }

        protected override Job GetBatchCheckJob(IDC[] dcs)
        {
            // As with sending, Cast throws InvalidCastException when the array is enumerated if a
            // dc of another type is in the batch.
            return new BatchFns534SubmissionCheckJob(dcs.Cast<IFns534SubmissionDC>().ToArray());
        }

        protected override Job GetCheckJob(IDC dc)
        {
            // The direct cast throws InvalidCastException for any dc that is not an
            // IFns534SubmissionDC.
            return new CheckFns534SubmissionJob((IFns534SubmissionDC)dc);
        }

        protected override Job GetSendJob(IDC dc, bool ignoreCheckErrors)
        {
            // ignoreCheckErrors is not passed to the submission send job.
            return new SendFns534SubmissionDCJob((IFns534SubmissionDC)dc);
        }

        protected override IEnumerable<Job> GetRequestPrintedFormJobs(IDC dc)
        {
            // The dc must be an IFns534SubmissionDC, or the cast throws.
            var inspection = (IFns534SubmissionDC)dc;
            // The submission's Id and FormName identify the form to print, and the last argument
            // is passed as null.
            var document = inspection.GetSubmission();
            // Exactly one printed form is requested, for the submission document.
            return new[]
                       {
                           new RequestPrintedFormJob(inspection, document.Id, document.FormName, null)
                       };
        }

        protected override Job CreateRetrieveLogJob(IAccount account)
        {
            // The regular retrieval continues from the account package mark.
            return new Docflows.Receiving.Jobs.DocflowsList.RequestDocflowsListUsingAccountPackageMarkJob(account,
                                                                                                          metricsSender,
                                                                                                          DCType,
                                                                                                          accountPackageMarkService,
                                                                                                          additionalDocflowListGettingJobTasksCreator,
                                                                                                          accountPackageMarkDateTimeConverter);
        }

        protected override Job CreateRetrieveAllLogJob(IAccount account)
        {
            // The full retrieval passes null for both ends of the last-change period.
            return new Docflows.Receiving.Jobs.DocflowsList.RequestDocflowsListUsingLastChangeDateTimePeriodJob(account,
                                                                                                                metricsSender,
                                                                                                                DCType,
                                                                                                                null,
                                                                                                                null,
                                                                                                                emptyDocflowListGettingJobTasksCreator);
        }

        protected override IJob CreateRequestLogJob(IAccount account)
        {
            // Requesting the log is the same as the regular retrieval: a new account-package-mark
            // job is built on each call.
            return CreateRetrieveLogJob(account);
        }

        protected override IJob CreateRequestLogJobForPeriod(IAccount account, DateTime from, DateTime to)
        {
            // Unlike CreateRetrieveAllLogJob, the caller's from and to bounds are passed through
            // unchanged.
            return new Docflows.Receiving.Jobs.DocflowsList.RequestDocflowsListUsingLastChangeDateTimePeriodJob(account, metricsSender, DCType, from, to, emptyDocflowListGettingJobTasksCreator);
        }

        /// <summary>
        /// All fields are assigned once in the constructor and only read afterwards to build jobs
        /// and results.
        /// </summary>
        private readonly IDCCreator dcCreator;
        private readonly IRequestDocflowsMetricsSender metricsSender;
        private readonly IAccountPackageMarkService accountPackageMarkService;
        private readonly Docflows.Receiving.Jobs.DocflowsList.TaskCreators.IAdditionalDocflowListGettingJobTasksCreator additionalDocflowListGettingJobTasksCreator;
        private readonly Docflows.Receiving.Jobs.DocflowsList.TaskCreators.IEmptyDocflowListGettingJobTasksCreator emptyDocflowListGettingJobTasksCreator;
        private readonly IAccountPackageMarkDateTimeConverter accountPackageMarkDateTimeConverter;
        /// <summary>
        /// This is the one field that may hold null. It is read only by BatchSendEnabled and
        /// BatchCheckEnabled.
        /// </summary>
        private readonly IKELiteCoreSettings settings;
    }
}
