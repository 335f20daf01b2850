/*
 * Base for jobs that group sub-jobs of one concrete type. The batch runs no tasks itself and
 * forwards exception handling, cancellation and metrics to its sub-jobs before doing its own part.
 * Sub-jobs are checked and materialized lazily on first use. Restart puts failed, cancelled and
 * skipped sub-jobs back to Unprocessed so they can run again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
public abstract class BatchJobBase : Job, IBatchJob
    {
        protected BatchJobBase(IEnumerable<IJob> subJobs, IAccount account) : base(JobType.jtStandard, account)
        {
            // The type check in CreateSubJobs runs on the first read of the sub-jobs, not here, so
            // a mixed or empty collection throws only when something first reads them.
            this.subJobs = new Lazy<IEnumerable<IJob>>(() => CreateSubJobs(subJobs));
        }

        public override IJobContinuationCapability GetJobContinuationCapability()
        {
            return new BatchJobContinuationCapability();
        }

        /// <summary>
        /// Each failed sub-job handles its own exception and has its Exception cleared, so it is not
        /// processed a second time; the batch itself handles it last.
        /// </summary>
        public override void ProcessException(Exception exception)
        {
            foreach (var job in subJobs.Value.Where(x => x.Exception != null).ToList())
            {
                job.ProcessException(job.Exception);
                job.Exception = null;
            }

            base.ProcessException(exception);
        }

        public IEnumerable<IJob> SubJobs
        {
            get { return subJobs.Value; }
        }

        public void Restart()
        {
            foreach (var job in SubJobs.Where(x =>
                                              x.State == JobState.Canceled || x.State == JobState.Failed || x.State == JobState.Skipped).ToList())
            {
                job.Exception = null;
                job.State = JobState.Unprocessed;
            }
        }

        public override void Cancel()
        {
            // Only sub-jobs that report CanCancel are cancelled, and then the batch itself.
            foreach (var subJob in subJobs.Value.Where(x => x.CanCancel()))
            {
                subJob.Cancel();
            }

            base.Cancel();
        }

        public override void SubmitJobCompletionMetrics()
        {
            foreach (var job in SubJobs)
            {
                job.SubmitJobCompletionMetrics();
            }

            base.SubmitJobCompletionMetrics();
        }

        private readonly Lazy<IEnumerable<IJob>> subJobs;

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            return Enumerable.Empty<Type>();
        }

        /// <summary>
        /// A batch runs no tasks of its own, so none of them is its main task.
        /// </summary>
        public override bool IsMainTask(ITask task)
        {
            return false;
        }

        private static IEnumerable<IJob> CreateSubJobs(IEnumerable<IJob> subJobsCollection)
        {
            var subJobsList = subJobsCollection.ToList();
            // Exactly one distinct type is required, so an empty collection also throws, having
            // zero types. Example: two JobA and one JobB give two types and an error naming 'JobA,
            // JobB'.
            if (subJobsList.Select(x => x.GetType()).Distinct().Count() != 1)
                throw new InvalidOperationException(string.Format("Все подзадания должны быть одного типа. Полученные типы: " +
                                                                  "'{0}'", string.Join(", ", subJobsList.Select(x => x.GetType().Name).Distinct())));
            return subJobsList;
        }
    }
}
