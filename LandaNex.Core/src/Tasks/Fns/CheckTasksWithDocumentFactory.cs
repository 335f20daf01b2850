/*
 * Turns stored async tasks into pairs of the DC's main document and its finished check task,
 * querying each task's check state in parallel. Tasks whose check is still executing are left out
 * of the result. A DC without a main document aborts the whole call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.AsyncTasks;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class CheckTasksWithDocumentFactory : ICheckTasksWithDocumentFactory
    {
        public CheckTasksWithDocumentFactory([NotNull] IAsyncCheckTaskRequester asyncCheckTaskRequester)
        {
            this.asyncCheckTaskRequester = asyncCheckTaskRequester ?? throw new ArgumentNullException(nameof(asyncCheckTaskRequester));
        }

        public List<CheckTaskWithDocument> CreateFor(ReadOnlyCollection<AsyncTask> asyncTasks, int degreeOfParallelism)
        {
            if(asyncTasks == null)
            {
                throw new ArgumentNullException(nameof(asyncTasks));
            }

            // PLINQ runs with the given degree of parallelism. Without AsOrdered the result order
            // need not follow asyncTasks. A degree below 1 makes WithDegreeOfParallelism throw,
            // and exceptions from items surface wrapped in AggregateException.
            return asyncTasks.AsParallel().WithDegreeOfParallelism(degreeOfParallelism)
                             .Select(CreateCheckTask)
                             .Where(x => x != null)
                             .ToList();
        }

        private CheckTaskWithDocument CreateCheckTask(AsyncTask task)
        {
            var checkTask = asyncCheckTaskRequester.Request(task);
            // A still-running check returns null, which the Where in CreateFor filters out.
            if(checkTask.IsExecuting)
                return null;
            var documentCirculationWithMainDocument = task.DC as IDCWithMainDocument;
            // Throwing here, inside the parallel query, fails the whole CreateFor call rather than
            // skipping one task.
            if(documentCirculationWithMainDocument == null)
                throw new WrongDCTypeArgumentException(task.DC);
            return new CheckTaskWithDocument(documentCirculationWithMainDocument.MainDocument, checkTask);
        }

        private readonly IAsyncCheckTaskRequester asyncCheckTaskRequester;
    }
}
