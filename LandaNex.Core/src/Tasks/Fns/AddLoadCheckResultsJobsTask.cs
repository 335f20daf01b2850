/*
 * For the job's account, finds every pending async check task and, if there are any, turns them
 * into result-loading jobs and puts them on the job queue. DoExecute gets the account, asks
 * asyncTasksManager for its tasks, passes the list to checkResultsJobsCreator, and adds the jobs
 * through jobQueueEditor. It returns null on both paths.
 */
using System;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.AsyncTasks;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class AddLoadCheckResultsJobsTask : Task
    {
        public AddLoadCheckResultsJobsTask([NotNull] IAsyncTasksManager asyncTasksManager,
                                           [NotNull] IJobQueueEditor jobQueueEditor,
                                           [NotNull] ILoadCheckResultsJobsCreator checkResultsJobsCreator)
        {
            this.asyncTasksManager = asyncTasksManager ?? throw new ArgumentNullException(nameof(asyncTasksManager));
            this.jobQueueEditor = jobQueueEditor ?? throw new ArgumentNullException(nameof(jobQueueEditor));
            this.checkResultsJobsCreator = checkResultsJobsCreator ?? throw new ArgumentNullException(nameof(checkResultsJobsCreator));
        }

        protected override object DoExecute(IJob job)
        {
            var account = job.GetAccount();

            var asyncTasks = asyncTasksManager.FindAllFor(account);
            log.Debug($"Для учетной записи {account} найдено {asyncTasks.Count} заданий на загрузку результатов проверки.");
            // When no tasks are pending, nothing is created or queued, so the creator and the
            // queue editor never receive an empty list.
            if(asyncTasks.Count == 0)
                return null;
            var jobs = checkResultsJobsCreator.CreateFor(asyncTasks);

            jobQueueEditor.AddJobs(jobs);

            return null;
        }

        private static readonly ILog log = LogManager.GetLogger("Core");
        private readonly IAsyncTasksManager asyncTasksManager;
        private readonly IJobQueueEditor jobQueueEditor;
        private readonly ILoadCheckResultsJobsCreator checkResultsJobsCreator;
    }
}
