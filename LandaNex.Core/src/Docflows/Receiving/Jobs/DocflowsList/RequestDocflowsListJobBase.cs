/*
 * Base class for single-session jobs that request a list of docflows for an account. A derived job
 * supplies RequestType and its parameter entries. The entries are built once, on first access to
 * ParametersCollection, and reused by RequestDocflowsListTask, which stores its result in
 * DocflowsGettingResult. When the job completes, one metrics event is sent per parameter entry,
 * all sharing the MetricsEventId made when the job was created.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList
{
    public abstract class RequestDocflowsListJobBase : Job
    {
        public abstract RequestType RequestType { get; }

        /// <summary>
        /// The account may be null; jobName and metricsSender may not.
        /// </summary>
        protected RequestDocflowsListJobBase([CanBeNull] IAccount account, [NotNull] string jobName, [NotNull] IRequestDocflowsMetricsSender metricsSender)
            : base(JobType.jtOneSession, account)
        {
            if (jobName == null)
                throw new ArgumentNullException("jobName");
            if (metricsSender == null)
                throw new ArgumentNullException("metricsSender");
            this.jobName = jobName;
            this.metricsSender = metricsSender;

            // A single id per job instance ties together the per-entry metrics events it submits.
            MetricsEventId = Guid.NewGuid();
        }

        protected abstract ICollection<RequestDocflowsListJobParameters> CreateParametersCollection();

        /// <summary>
        /// RequestDocflowsListTask is the only task type here, and IsMainTask marks it as the main
        /// one; derived jobs may append more types.
        /// </summary>
        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            yield return typeof(RequestDocflowsListTask);
        }

        public override string Text()
        {
            return jobName;
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RequestDocflowsListTask;
        }

        /// <summary>
        /// Reading ParametersCollection here builds the entries if nothing has read them yet.
        /// </summary>
        public override void SubmitJobCompletionMetrics()
        {
            foreach (var requestDocflowsListJobParameters in ParametersCollection)
            {
                metricsSender.TrySubmitRequestDocflowsListEvent(MetricsEventId, RequestType, requestDocflowsListJobParameters.DCType,
                                                                requestDocflowsListJobParameters.LastChangeDateTimeUTCFrom, requestDocflowsListJobParameters.LastChangeDateTimeUTCTo,
                                                                requestDocflowsListJobParameters.TimestampFrom, requestDocflowsListJobParameters.TimestampTo, GetAccount());
            }
        }

        public override bool EqualsJob(IJob job)
        {
            // Jobs match only if the base comparison holds and both either have no account or have
            // accounts with the same Id.
            return base.EqualsJob(job) && HasEqualAccount(job);
        }

        public override JobCategory JobCategory
        {
            get { return JobCategory.DCLogRequesting; }
        }

        public ICollection<RequestDocflowsListJobParameters> ParametersCollection
        {
            // Created on first read and cached, so any values computed inside
            // CreateParametersCollection are fixed at that moment for the rest of the job.
            get { return parametersCollection ?? (parametersCollection = CreateParametersCollection()); }
        }

        public Guid MetricsEventId { get; }
        [CanBeNull]
        public List<LandaNexDocflow> DocflowsGettingResult { get; set; }

        private bool HasEqualAccount(IJob job)
        {
            if (Account == null)
                return job.Account == null;
            return job.Account != null && Account.Id == job.Account.Id;
        }

        private ICollection<RequestDocflowsListJobParameters> parametersCollection;
        private readonly string jobName;
        private readonly IRequestDocflowsMetricsSender metricsSender;
    }
}
