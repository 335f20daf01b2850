/*
 * Turns a read-only collection of async tasks into a non-null list of check tasks with documents.
 * The caller supplies the degree of parallelism.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.AsyncTasks;
using TelnoVik.GARLENOR.LandaNex.Core.Service;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public interface ICheckTasksWithDocumentFactory
    {
        [NotNull]
        List<CheckTaskWithDocument> CreateFor([NotNull] ReadOnlyCollection<AsyncTask> asyncTasks, int degreeOfParallelism);
    }
}
