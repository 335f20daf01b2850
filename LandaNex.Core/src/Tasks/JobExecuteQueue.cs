/*
 * Keeps an ordered job queue without duplicates, plus a cursor marking the active job, with every
 * public member guarded by one lock. The list holds the order, while JobsSet answers membership by
 * job equality, so a job equal to one already queued is dropped on add. The cursor stores the
 * index just before the active job. Reading ActiveJob skips finished jobs, and inserts and single
 * removals shift the cursor so the same job stays active. Bulk removals reset the cursor to the
 * head. Add and insert calls return JobsAddedEventArgs describing what was really added and after
 * which job.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using global::LandaNex.Common.Tools.Attributes;
    using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

    using JetBrains.Annotations;

    /// <summary>
    /// AddedJobs holds only jobs that were not already queued, so it can be empty when every job
    /// given was a duplicate.
    /// </summary>
    [Immutable]
    public class JobsAddedEventArgs
    {
        public JobsAddedEventArgs([NotNull] IEnumerable<IJob> addedJobs, [CanBeNull] IJob previuosJob)
        {
            if (addedJobs == null)
                throw new ArgumentNullException("addedJobs");
            AddedJobs = addedJobs;
            PreviousJob = previuosJob;
        }

        [NotNull]
        public IEnumerable<IJob> AddedJobs { get; private set; }

        /// <summary>
        /// То, после чего были добавлены новые задачи
        /// </summary>
        [CanBeNull]
        public IJob PreviousJob { get; private set; }
    }

    [InstanceIsThreadSafe]
    public class JobExecuterQueue : IJobExecuterQueue
    {

        [NotNull]
        public JobsAddedEventArgs AddJob([NotNull] IJob job)
        {
            if (job == null)
                throw new ArgumentNullException("job");

            lock(locker)
            {
                // Appends after the current last job. A duplicate yields empty AddedJobs, with the
                // last job still reported as PreviousJob.
                return AddJobInternal(job, LastJob);
            }
        }

        [NotNull]
        public JobsAddedEventArgs AddJobs([NotNull] IEnumerable<IJob> newJobs)
        {
            if (newJobs == null)
                throw new ArgumentNullException("newJobs");
            lock(locker)
            {
                // Inserting at jobs.Count appends at the tail. PreviousJob is the job that was
                // last before the call.
                return InsertJobsRange(newJobs, jobs.Count, LastJob);
            }
        }

        [NotNull]
        public JobsAddedEventArgs InsertAfter([NotNull] IJob job, [NotNull] IEnumerable<IJob> newJobs)
        {
            if (job == null)
                throw new ArgumentNullException("job");
            if (newJobs == null)
                throw new ArgumentNullException("newJobs");
            lock(locker)
            {
                var index = jobs.IndexOf(job);
                if (index < 0)
                    throw new ArgumentException(string.Format("Задача {0} не обнаружена в очереди.", job));

                // New jobs go right after the given job. Inserting before the cursor moves it
                // along, so the current active job stays active.
                return InsertJobsRange(newJobs, index + 1, job);
            }
        }

        [NotNull]
        public IEnumerable<IJob> RemoveJob([NotNull] IJob job)
        {
            if (job == null)
                throw new ArgumentNullException("job");
            lock (locker)
            {
                return RemoveJobInternal(job);
            }
        }

        [NotNull]
        public IEnumerable<IJob> RemoveFinishedJobsAndMoveToHead()
        {
            lock(locker)
            {
                // Removes every finished job anywhere in the queue, then restarts the cursor at
                // the first remaining job.
                return RemoveJobsAndMoveToHead(job => job.IsFinished());
            }
        }

        [NotNull]
        public IEnumerable<IJob> RemoveNotFinishedOneSessionJobsAndMoveToHead()
        {
            lock (locker)
            {
                // Drops one-session jobs that have not finished, then moves the cursor back to the
                // head.
                return RemoveJobsAndMoveToHead(job => !job.IsFinished() && job.JobType == JobType.jtOneSession);
            }
        }

        public bool HaveMatchingJob(Func<IJob, bool> predicate)
        {
            lock (locker)
            {
                // The predicate runs while the lock is held, so other callers of the queue wait
                // until it returns.
                return this.jobs.Any(predicate);
            }
        }

        public bool MoveTo([NotNull] IJob job)
        {
            if (job == null)
                throw new ArgumentNullException("job");
            lock(locker)
            {
                // Advances until the wanted job is active, the queue runs out, or an executing job
                // is reached; it never steps past an executing job. Each read of ActiveJob also
                // skips finished jobs. Example: for [A finished, B, C] with the cursor at -1,
                // MoveTo(C) skips A, steps past B and returns true.
                while(ActiveJob != null && ActiveJob.State != JobState.Executing && !ReferenceEquals(ActiveJob, job))
                {
                    MoveNext();
                }
                return ReferenceEquals(ActiveJob, job);
            }
        }

        public void MoveNext()
        {
            // GetCurrentJob returns null for any index past the end, so moving beyond the tail
            // only leaves no active job.
            lock (locker)
                previousJobIndex++;
        }

        [NotNull]
        public ReadOnlyCollection<IJob> Jobs
        {
            get
            {
                // Returns a snapshot copy, so callers can enumerate it while the queue keeps
                // changing.
                lock (locker)
                    return jobs.ToList().AsReadOnly();
            }
        }

        [CanBeNull]
        public IJob ActiveJob
        {
            // Reading this property can move the cursor, because finished jobs at the cursor are
            // skipped first.
            get {
                lock(locker)
                {
                    MoveNextWhileCurrentJobIsFinished();
                    return GetCurrentJob();
                }
            }
        }

        public int JobsCount
        {
            get
            {
                lock (locker)
                    return jobs.Count;
            }
        }

        public int ActiveJobIndex
        {
            get
            {
                // Reports the raw cursor position. Unlike ActiveJob, it does not skip finished
                // jobs.
                lock (locker)
                    return previousJobIndex + 1;
            }
        }

        private void MoveNextWhileCurrentJobIsFinished()
        {
            var currentJob = GetCurrentJob();
            while(currentJob != null && currentJob.IsFinished())
            {
                MoveNext();
                currentJob = GetCurrentJob();
            }
        }

        private void MoveBack()
        {
            previousJobIndex--;
        }

        private void MoveToHead()
        {
            // A value of -1 makes index 0 the active position.
            previousJobIndex = -1;
        }

        private JobsAddedEventArgs AddJobInternal([NotNull] IJob job, [CanBeNull] IJob previousJob)
        {
            // Duplicates are detected by JobsSet equality, not by reference, and are not added.
            if(jobsSet.Contains(job))
                return new JobsAddedEventArgs(new IJob[0], previousJob);
            jobs.Add(job);
            jobsSet.Add(job);
            return new JobsAddedEventArgs(new[] {job}, previousJob);
        }

        private JobsAddedEventArgs InsertJobsRange([NotNull] IEnumerable<IJob> newJobs, int whereIndex, [CanBeNull] IJob previousJob)
        {
            // Drops jobs that are already queued as well as repeats within the batch, keeping one
            // job for each equal group.
            var filteredNewJobs = FilterNewJobs(newJobs);
            jobs.InsertRange(whereIndex, filteredNewJobs);
            // An insert at or before the cursor shifts the cursor by the number of jobs inserted,
            // so the active job keeps its place. Example: with the cursor at 2, inserting 3 jobs
            // at index 1 moves the cursor to 5, and the active job moves from index 3 to 6.
            if (whereIndex <= previousJobIndex)
                previousJobIndex += filteredNewJobs.Count();
            jobsSet.Add(filteredNewJobs);
            return new JobsAddedEventArgs(filteredNewJobs, previousJob);
        }

        private IEnumerable<IJob> FilterNewJobs([NotNull] IEnumerable<IJob> newJobs)
        {
            var addedJobsSet = new JobsSet();
            foreach(var job in newJobs)
            {
                if(!jobsSet.Contains(job) && !addedJobsSet.Contains(job))
                    addedJobsSet.Add(job);
            }
            return addedJobsSet.GetValues();
        }

        private IEnumerable<IJob> RemoveJobInternal([NotNull] IJob job)
        {
            var index = jobs.IndexOf(job);
            if(index <= -1)
                return new IJob[0];
            // Removing at or before the cursor steps it back one, so the same job stays active.
            // Example: with the cursor at 3, removing index 1 leaves the cursor at 2 and the
            // active job at the new index 3.
            if(index <= previousJobIndex)
                MoveBack();
            jobsSet.Remove(job);
            jobs.RemoveAt(index);
            return new[] {job};
        }

        private IEnumerable<IJob> RemoveJobs([NotNull] Func<IJob, bool> jobFilter)
        {
            // The removed jobs are collected before RemoveAll so they can be cleared from jobsSet
            // and returned. The filter is applied twice per job, once here and once in RemoveAll.
            var removingJobs = jobs.Where(jobFilter).ToList();
            jobsSet.Remove(removingJobs);
            jobs.RemoveAll(jobFilter.Invoke);
            return removingJobs;
        }

        private IEnumerable<IJob> RemoveJobsAndMoveToHead([NotNull] Func<IJob, bool> jobFilter)
        {
            var removedJobs = RemoveJobs(jobFilter);
            MoveToHead();
            return removedJobs;
        }

        [CanBeNull]
        private IJob GetCurrentJob()
        {
            var currentJobIndex = previousJobIndex + 1;
            // An index at or past the count yields null, meaning there is no active job.
            return currentJobIndex >= jobs.Count ? null : jobs[currentJobIndex];
        }

        private IJob LastJob
        {
            get { return jobs.Count <= 0 ? null : jobs[jobs.Count - 1]; }
        }

        private readonly List<IJob> jobs = new List<IJob>();
        private readonly JobsSet jobsSet = new JobsSet();
        /// <summary>
        /// Invariant: the active position is previousJobIndex + 1. It starts at -1 so a fresh queue
        /// points at index 0, and removals never take it below -1.
        /// </summary>
        private int previousJobIndex = -1; //предыдущая (удаленная) активная задача
        private readonly object locker = new object();
    }
}
