/*
 * Provides the state and behaviour shared by all receiving docflow jobs. The job holds the docflow
 * metadata it was created for, the retry flag, a metrics event id, and a docflow object that
 * starts as null and is filled later through SetDocflow. On failure, ProcessException hands the
 * exception to an injected processor and keeps the resulting map from transactions to saving
 * exceptions. That map decides whether the job's Exception is set and whether completion metrics
 * are sent. Job equality combines the base comparison with matching metadata keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow
{
    public abstract class RequestLandaNexDocflowJobBase : DCJob
    {
        /// <summary>
        /// The account may be null, but all other reference arguments are checked. The job type is
        /// fixed to a one-session job for every subclass.
        /// </summary>
        protected RequestLandaNexDocflowJobBase([CanBeNull] IAccount account, [NotNull] string name, [NotNull] IRequestLandaNexDocflowJobExceptionProcessor jobExceptionProcessor, [NotNull] IRequestDocflowsMetricsSender metricsSender,
                                              [NotNull] LandaNexDocflow docflowMetaData, bool isRetry, Guid metricsEventId)
            : base(JobType.jtOneSession, account)
        {
            this.name = name ?? throw new ArgumentNullException("name");
            this.jobExceptionProcessor = jobExceptionProcessor ?? throw new ArgumentNullException("jobExceptionProcessor");
            this.metricsSender = metricsSender ?? throw new ArgumentNullException("metricsSender");
            DocflowMetaData = docflowMetaData ?? throw new ArgumentNullException("docflowMetaData");
            IsRetry = isRetry;
            MetricsEventId = metricsEventId;
            // The map starts empty, so completion metrics are skipped and Exception stays
            // unchanged until ProcessException or the setter supplies entries.
            TransactionToExceptionMap = new Dictionary<LandaNexTransaction, DocflowSavingException>();
        }

        public override string Text()
        {
            return name;
        }

        public override bool IsMainTask(ITask task)
        {
            return false;
        }

        public override void ProcessException(Exception exception)
        {
            // The whole map is replaced with the processor's result instead of being merged with
            // it. The processor receives the loaded docflow, which is null if SetDocflow was never
            // called.
            TransactionToExceptionMap = jobExceptionProcessor.Process(GetAccount(), DocflowMetaData, GetDocflowOrDefault(), exception, IsRetry);
            // Only a non-empty map changes Exception, and the job then reports whichever saving
            // exception the map enumerates first. An empty result leaves Exception as it was.
            if (TransactionToExceptionMap.Count > 0)
                Exception = TransactionToExceptionMap.Values.First();
        }

        public override IJobContinuationCapability GetJobContinuationCapability()
        {
            return new RequestPackageJobContinuationCapability();
        }

        public override void SubmitJobCompletionMetrics()
        {
            // Completion metrics are sent only when at least one transaction has a recorded
            // exception. A job whose map is still empty sends nothing.
            if (TransactionToExceptionMap.Count > 0)
            {
                metricsSender.TrySubmitRequestDocflowJobCompletionEvent(this);
            }
        }

        /// <summary>
        /// The cast assumes the base comparison only passes for another
        /// RequestLandaNexDocflowJobBase.
        /// </summary>
        public override bool EqualsJob(IJob job)
        {
            return base.EqualsJob(job) &&
                   HasSameDocflow((RequestLandaNexDocflowJobBase)job);
        }

        public void SetDocflow([NotNull] LandaNexDocflow docflow)
        {
            // A later call replaces the previously set docflow, and null is rejected.
            this.docflow = docflow ?? throw new ArgumentNullException("docflow");
        }

        [CanBeNull]
        public LandaNexDocflow GetDocflowOrDefault()
        {
            return docflow;
        }

        [NotNull]
        public LandaNexDocflow GetDocflowOrThrowException()
        {
            // The message names the metadata type and id, which stay available because
            // DocflowMetaData is required at construction.
            if (docflow == null)
                throw new ApplicationException(string.Format("Не смогли получить ДО '{0}' с идентификатором '{1}'", DocflowMetaData.Type, DocflowMetaData.Id));
            return docflow;
        }

        public override Guid DCId
        {
            // The id comes from the metadata, so DCId is valid before the full docflow has been
            // fetched.
            get { return DocflowMetaData.Id; }
        }

        [NotNull]
        public LandaNexDocflow DocflowMetaData { get; }

        public bool IsRetry { get; }

        public Guid MetricsEventId { get; }

        /// <summary>
        /// The public setter lets outside code replace the map directly. Unlike the constructor
        /// arguments, a value set this way is not checked for null.
        /// </summary>
        [NotNull]
        public IDictionary<LandaNexTransaction, DocflowSavingException> TransactionToExceptionMap { get; set; }

        public override JobCategory JobCategory => JobCategory.DCRequesting;

        private bool HasSameDocflow(RequestLandaNexDocflowJobBase otherJob)
        {
            // Two jobs match only if all six metadata keys are equal. For example, the same
            // docflow id under a different organization id counts as a different job.
            return DocflowMetaData.PortalUserId == otherJob.DocflowMetaData.PortalUserId &&
                   DocflowMetaData.AbonentId == otherJob.DocflowMetaData.AbonentId &&
                   DocflowMetaData.UserId == otherJob.DocflowMetaData.UserId &&
                   DocflowMetaData.OrganizationId == otherJob.DocflowMetaData.OrganizationId &&
                   DocflowMetaData.Type == otherJob.DocflowMetaData.Type &&
                   DocflowMetaData.Id == otherJob.DocflowMetaData.Id;
        }

        /// <summary>
        /// The docflow stays null until SetDocflow is called. This is the only field that changes
        /// after construction.
        /// </summary>
        private LandaNexDocflow docflow;
        private readonly string name;
        private readonly IRequestLandaNexDocflowJobExceptionProcessor jobExceptionProcessor;
        private readonly IRequestDocflowsMetricsSender metricsSender;
    }
}
