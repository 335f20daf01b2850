/*
 * Forwards job-queue operations to an IJobExecuterQueue and raises JobsChanged with the queue's
 * full job list only when a call reports added or removed jobs; CancelJobs with removal is the
 * exception and raises it unconditionally. Active-job checks and skip/cancel act on the queue's
 * current active job, then advance the queue with MoveNext. Cancelling with removal first runs the
 * finish handlers of finished jobs inside a committed session container, then removes the jobs
 * from the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using log4net;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    /// <summary>
    /// Wraps the executer queue and raises JobsChanged only when the queue really changed.
    /// </summary>
    public class JobQueueManager : IJobQueueManager, IJobQueueEditor
    {
        /// <summary>
        /// Both dependencies are required; every later member reads jobsQueue, and only
        /// FlushFinishedJobs uses the session factory.
        /// </summary>
        [ContainerConstructor]
        public JobQueueManager([NotNull] IJobExecuterQueue jobsQueue, [NotNull] ISessionContainerFactory sessionContainerFactory)
        {
            if(jobsQueue == null)
                throw new ArgumentNullException("jobsQueue");
            if(sessionContainerFactory == null)
                throw new ArgumentNullException("sessionContainerFactory");
            this.jobsQueue = jobsQueue;
            this.sessionContainerFactory = sessionContainerFactory;
        }

        public bool AddJob(IJob job)
        {
            if(job == null)
                throw new ArgumentNullException("job");
            // The queue may reject a job, for example a duplicate; then no event is raised and
            // false is returned.
            var jobAdded = !jobsQueue.AddJob(job).AddedJobs.IsEmpty();
            if(jobAdded)
                OnJobsChanged();
            return jobAdded;
        }

        public void AddJobs(IEnumerable<IJob> newJobs)
        {
            if(newJobs == null)
                throw new ArgumentNullException("newJobs");
            // One event per batch: if three jobs are offered and only one is accepted, AddedJobs
            // is non-empty and JobsChanged fires once; if all are rejected, nothing fires.
            var jobsAdded = !jobsQueue.AddJobs(newJobs).AddedJobs.IsEmpty();
            if(jobsAdded)
                OnJobsChanged();
        }

        public void InsertAfter(IJob job, IEnumerable<IJob> newJobs)
        {
            if(job == null)
                throw new ArgumentNullException("job");
            if(newJobs == null)
                throw new ArgumentNullException("newJobs");
            // As with AddJobs, the event depends only on whether the queue reports at least one
            // added job.
            var jobsAdded = !jobsQueue.InsertAfter(job, newJobs).AddedJobs.IsEmpty();
            if(jobsAdded)
                OnJobsChanged();
        }

        public void RemoveFinishedJobsAndMoveToHead()
        {
            // The queue both removes and repositions; only a non-empty removal result triggers
            // JobsChanged, so a call that removes nothing raises no event.
            var removedJobs = jobsQueue.RemoveFinishedJobsAndMoveToHead();
            if(!removedJobs.IsEmpty())
                OnJobsChanged();
        }

        public void RemoveNotFinishedOneSessionJobsAndMoveToHead()
        {
            var removedJobs = jobsQueue.RemoveNotFinishedOneSessionJobsAndMoveToHead();
            if(!removedJobs.IsEmpty())
                OnJobsChanged();
        }

        public bool HaveMatchingJob(Func<IJob, bool> predicate)
        {
            // The predicate is passed through unchecked; the queue alone decides how it is
            // applied.
            return jobsQueue.HaveMatchingJob(predicate);
        }

        public bool CanExecuteActiveJob()
        {
            // ActiveJob is read once into a local, so the null check and CanExecute run on the
            // same job object.
            var activeJob = ActiveJob;
            return activeJob != null && activeJob.CanExecute();
        }

        public bool CanSkipActiveJob()
        {
            var activeJob = ActiveJob;
            return activeJob != null && activeJob.CanSkip();
        }

        public bool CanCancelActiveJob()
        {
            var activeJob = ActiveJob;
            return activeJob != null && activeJob.CanCancel();
        }

        /// <summary>
        /// MoveNext runs even when there is no active job.
        /// </summary>
        public void SkipActiveJob()
        {
            var activeJob = ActiveJob;
            if(activeJob != null)
                activeJob.Skip();
            // Neither skipping nor advancing raises JobsChanged.
            jobsQueue.MoveNext();
        }

        public void CancelActiveJob()
        {
            var activeJob = ActiveJob;
            if(activeJob != null)
                CancelJob(activeJob, false);
            // Passing false cancels the job but keeps it in the queue; MoveNext then moves past
            // it, and no JobsChanged is raised.
            jobsQueue.MoveNext();
        }

        public void CancelJob(IJob job, bool removeFromQueue)
        {
            if(job == null)
                throw new ArgumentNullException("job");
            // A one-element array routes a single cancellation through the same filtering,
            // flushing and removal as a batch.
            CancelJobs(new[] {job}, removeFromQueue);
        }

        /// <summary>
        /// Jobs that cannot be cancelled are left untouched and stay in the queue. With
        /// removeFromQueue, the finish handlers run before removal, and JobsChanged fires even if
        /// nothing was removed.
        /// </summary>
        public void CancelJobs(IList<IJob> jobs, bool removeFromQueue)
        {
            if(jobs == null)
                throw new ArgumentNullException("jobs");
            // ToList materialises the filtered set once, so Cancel, the flush and the removal all
            // act on the same jobs; with A cancellable and B not, only A is cancelled, flushed and
            // removed.
            var canCancelJobs = jobs.Where(job => job.CanCancel()).ToList();
            canCancelJobs.ForEach(job => job.Cancel());
            if(removeFromQueue)
            {
                // Flushing precedes removal, so OnFinished runs while the jobs are still in the
                // queue.
                FlushFinishedJobs(canCancelJobs);
                canCancelJobs.ForEach(job => jobsQueue.RemoveJob(job));
                OnJobsChanged();
            }
        }

        public IJob GetActiveJobForExecution()
        {
            var activeJob = ActiveJob;
            // Execution needs an active job that reports CanExecute; either failure throws instead
            // of returning null.
            if(activeJob == null)
                throw new InvalidOperationException("В очереди отсутствуют невыполненные задания.");
            if(!activeJob.CanExecute())
                throw new InvalidOperationException(string.Format("Невозможно выполнить текущее задание {0}.", activeJob));
            return activeJob;
        }

        /// <summary>
        /// Calls OnFinished for finished jobs inside a committed session. Any error is logged and
        /// swallowed, so cancelling still goes on.
        /// </summary>
        public void FlushFinishedJobs(IList<IJob> jobs)
        {
            try
            {
                // The container is disposed when the using block ends, after every finished job's
                // OnFinished has run with the same IJobManager.
                using(var container = sessionContainerFactory.GetSessionCommitedContainer(false))
                {
                    var jobManager = container.Get<IJobManager>();
                    jobs.Where(job => job.IsFinished()).ForEach(job => job.OnFinished(jobManager));
                }
            }
            catch(Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Initialised to an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action<IList<IJob>> JobsChanged = arg => {};

        /// <summary>
        /// True while the queue still has an active job.
        /// </summary>
        public bool HaveNotFinishedJobs { get { return jobsQueue.ActiveJob != null; } }

        public IEnumerable<IJob> Jobs { get { return jobsQueue.Jobs; } }
        public IJob ActiveJob { get { return jobsQueue.ActiveJob; } }
        public int JobsCount { get { return jobsQueue.JobsCount; } }
        public int ActiveJobIndex { get { return jobsQueue.ActiveJobIndex; } }

        [Obsolete("Метод дает слишком прямой доступ к внутренней очереди заданий. Он должен умереть после отказа от поддержки старого COM-интерфейса.")]
        internal bool MoveTo([NotNull] IJob job)
        {
            if(job == null)
                throw new ArgumentNullException("job");
            // Moving the queue position here raises no JobsChanged.
            return jobsQueue.MoveTo(job);
        }

        private void OnJobsChanged()
        {
            // Subscribers receive the queue's whole current job list, not only the jobs that
            // changed.
            JobsChanged(jobsQueue.Jobs);
        }

        private static readonly ILog Log = LogManager.GetLogger("");

        [NotNull]
        private readonly IJobExecuterQueue jobsQueue;

        private readonly ISessionContainerFactory sessionContainerFactory;
    }
}
