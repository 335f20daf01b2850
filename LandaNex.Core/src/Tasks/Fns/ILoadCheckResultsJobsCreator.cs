/*
 * Produces a non-null list of jobs from a read-only collection of async tasks.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.AsyncTasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public interface ILoadCheckResultsJobsCreator
    {
        [NotNull]
        List<IJob> CreateFor([NotNull] ReadOnlyCollection<AsyncTask> asyncTasks);
    }
}
