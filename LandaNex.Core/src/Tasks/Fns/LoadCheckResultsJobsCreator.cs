/*
 * Builds the jobs that fetch check results for pending async tasks. It first resolves which tasks
 * have a finished check. It then makes one RequestFnsCheckResultJob per finished task or, when
 * batching applies, groups them through the batch grouper into BatchRequestFnsCheckResultJob
 * items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.AsyncTasks;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class LoadCheckResultsJobsCreator : ILoadCheckResultsJobsCreator
    {
        public LoadCheckResultsJobsCreator([NotNull] ICheckTasksWithDocumentFactory checkTasksWithDocumentFactory,
                                           [NotNull] IFnsReportBatchGrouper dcBatchGrouper,
                                           [NotNull] IKELiteCoreSettings settings)
        {
            this.checkTasksWithDocumentFactory = checkTasksWithDocumentFactory ?? throw new ArgumentNullException(nameof(checkTasksWithDocumentFactory));
            this.dcBatchGrouper = dcBatchGrouper ?? throw new ArgumentNullException(nameof(dcBatchGrouper));
            this.settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public List<IJob> CreateFor(ReadOnlyCollection<AsyncTask> asyncTasks)
        {
            if(asyncTasks == null)
                throw new ArgumentNullException(nameof(asyncTasks));

            // Batching needs both settings flags and more than one task. With both flags on and a
            // single task, the one-job-per-task path is used with parallelism 1.
            var useBatchJobs = settings.FnsBatchHandlingSettings.BatchHandlingEnabled
                               && settings.FnsBatchHandlingSettings.BatchCheckResultGettingEnabled
                               && asyncTasks.Count > 1;
            // The batch size doubles as the degree of parallelism for querying check states;
            // without batching, the queries run one at a time.
            var tasks = checkTasksWithDocumentFactory.CreateFor(asyncTasks, useBatchJobs ? settings.FnsBatchHandlingSettings.CheckBatchSize : 1);
            if(!useBatchJobs)
            {
                return tasks.Select(task => new RequestFnsCheckResultJob(task.Document, task.CheckTask))
                            .ToList<IJob>();
            }

            // Each batch from the grouper becomes one batch job over an array of its items.
            return dcBatchGrouper.BatchDocumentsForGettingAsyncCheckResult(tasks)
                                 .Select(batch => new BatchRequestFnsCheckResultJob(batch.ToArray())).ToList<IJob>();
        }

        private readonly ICheckTasksWithDocumentFactory checkTasksWithDocumentFactory;
        private readonly IDcBatchGrouper dcBatchGrouper;
        private readonly IKELiteCoreSettings settings;
    }
}
