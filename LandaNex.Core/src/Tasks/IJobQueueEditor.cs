/*
 * Editing side of the job queue, marked InstanceIsThreadSafe. It adds one or many jobs, inserts
 * jobs after a given one, removes finished or unfinished one-session jobs, and tests for a
 * matching job. Only AddJob reports success.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using LandaNex.Common.Tools.Attributes;

// ReSharper disable once CheckNamespace
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    [InstanceIsThreadSafe]
    public interface IJobQueueEditor
    {
        /// <returns>true если задание было успешно добавленно в очередь</returns>
        bool AddJob([NotNull] IJob job);
        void AddJobs([NotNull] IEnumerable<IJob> newJobs);
        void InsertAfter([NotNull] IJob job, [NotNull] IEnumerable<IJob> newJobs);

        void RemoveFinishedJobsAndMoveToHead();
        void RemoveNotFinishedOneSessionJobsAndMoveToHead();
        bool HaveMatchingJob(System.Func<IJob, bool> predicate);
    }
}
