/*
 * A job queue with a movable active position, marked InstanceIsThreadSafe. Jobs can be appended or
 * inserted after a given job, removed, or located by a predicate, and the position can move to a
 * job or to the next one. The add methods return event args describing what was added.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    [InstanceIsThreadSafe]
    public interface IJobExecuterQueue
    {
        [NotNull]
        JobsAddedEventArgs AddJob([NotNull] IJob job);

        [NotNull]
        JobsAddedEventArgs AddJobs([NotNull] IEnumerable<IJob> newJobs);

        [NotNull]
        JobsAddedEventArgs InsertAfter([NotNull] IJob job, [NotNull] IEnumerable<IJob> newJobs);

        /// <summary>
        ///Удаляет неактуальные задания и задание из очереди
        /// </summary>
        /// <param name="job"></param>
        /// <returns>неактуальные задания</returns>
        [NotNull]
        IEnumerable<IJob> RemoveJob([NotNull] IJob job);

        /// <summary>
        /// Returns the removed jobs; the result is never null.
        /// </summary>
        [NotNull]
        IEnumerable<IJob> RemoveFinishedJobsAndMoveToHead();
        
        /// <summary>
        /// Same shape as above, but for one-session jobs that are not finished.
        /// </summary>
        [NotNull]
        IEnumerable<IJob> RemoveNotFinishedOneSessionJobsAndMoveToHead();

        bool HaveMatchingJob(System.Func<IJob, bool> predicate);
        
        /// <summary>
        /// true, если удалось переместить очередь на задание
        /// </summary>
        bool MoveTo([NotNull] IJob job);
        /// <summary>
        /// Unlike MoveTo, it returns nothing, so it gives no signal when the move cannot happen.
        /// </summary>
        void MoveNext();

        [NotNull]
        System.Collections.ObjectModel.ReadOnlyCollection<IJob> Jobs { get; }
        /// <summary>
        /// May be null, so callers must check it before use.
        /// </summary>
        [CanBeNull]
        IJob ActiveJob { get; }
        int JobsCount { get; }
        int ActiveJobIndex { get; }
    }
}
