/*
 * Runs one job and records the outcome on the job itself. Execute checks CanExecute and marks the
 * job as executing. ExecuteInternal then either spreads a batch across threads or runs the job's
 * tasks through a fresh helper inside two transactions. Failures inside ExecuteInternal are stored
 * in job.Exception with state Failed, not thrown; Execute then passes the stored exception to
 * ProcessException and throws it wrapped in ExecutingException. A Before handler can veto a job,
 * and After receives the result.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;

using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class JobExecutor : IJobExecutor
    {
        public JobExecutor(
            IJobExecutionHelperFactory jobExecutionHelperFactory)
        {
            this.jobExecutionHelperFactory = jobExecutionHelperFactory ?? throw new ArgumentNullException("jobExecutionHelperFactory");
        }

        public object Execute([NotNull] IJob job)
        {
            if(job == null)
                throw new ArgumentNullException("job");
            // A job that cannot execute yields null, with no events and no change of state.
            if (!job.CanExecute())
                return null;

            // Cleared first because the finally decides whether to throw from this value; a value
            // left from an earlier run would otherwise be thrown again.
            job.Exception = null;
            job.State = JobState.Executing;
            try
            {
                return ExecuteInternal(job);
            }
            catch (Exception error)
            {
                log.Error("Ошибка при выполнении задания " + job, error);
                job.State = JobState.Failed;
                job.Exception = error;
            }
            finally
            {
                // For example, when a task throws, ExecuteInternal sets Failed and Exception and
                // returns null, and this finally throws ExecutingException. The return after it is
                // reached only when nothing was stored.
                if (job.Exception != null)
                {
                    job.ProcessException(job.Exception);
                    throw new ExecutingException(job.Exception);
                }
            }
            return null;
        }

        public event Action<IJob, CancelEventArgs> Before = (job, args) => { };
        public event Action<IJob, object> After = (job, o) => { };

        private object[] ExecuteBatchJobInternal(IBatchJob batchJob)
        {
            // Restart comes before the filter; only sub-jobs left Unprocessed then run, and the
            // others are left out.
            batchJob.Restart();

            var subJobs = batchJob.SubJobs.Where(subJob => subJob.State == JobState.Unprocessed).ToArray();
            if (!subJobs.Any())
                return null;
            // All remaining sub-jobs must share one concrete type; two sub-jobs of one type and
            // one of another make this throw.
            if(subJobs.Select(x => x.GetType()).Distinct().Count() != 1)
                throw new InvalidOperationException("Все подзадания должны быть одного типа. Полученные типы: '" + string.Join(", ", subJobs.Select(x => x.GetType().Name).Distinct()) + "'");
            // Slots are preallocated and each thread writes only its own index, so the threads
            // need no locking between them.
            var subJobResults = Enumerable.Repeat<(IJob subJob, object result)>((null, null), subJobs.Length).ToArray();
            var threads = new Thread[subJobs.Length];
            foreach (var (subJob, index) in subJobs.Select((subJob, i) => (subJob, i)))
            {
                var thread = new Thread(() =>
                    {
                        // ExecuteInternal stores a sub-job's exception on the sub-job instead of
                        // throwing it. Each sub-job gets its own helper and transactions.
                        subJobResults[index] = (subJob, ExecuteInternal(subJob));
                    });
                threads[index] = thread;
                thread.Start();
            }

            // Every thread is joined before any result is examined.
            threads.ForEach(x => x.Join());

            // Success is judged by each sub-job's stored Exception; this is the only place the
            // batch's State is set to Successful.
            if (subJobResults.All(taskResult => taskResult.subJob.Exception == null))
            {
                batchJob.State = JobState.Successful;
                return subJobResults.Select(x => x.result).ToArray();
            }

            // Failed sub-jobs that allow it are cancelled. The AggregateException then carries
            // every stored exception, and its message counts the successes: 5 sub-jobs with 2
            // failures give 3 of 5.
            subJobResults
                .Where(result => result.subJob.State == JobState.Failed && result.subJob.CanCancel())
                .ForEach(result => result.subJob.Cancel());

            var exceptions = subJobResults.Where(x => x.subJob.Exception != null).Select(x => x.subJob.Exception).ToArray();
            throw new AggregateException(string.Format("Обработано подзадач {0} шт. из {1} шт. Перезапустите задачи.", subJobResults.Length - exceptions.Length, subJobResults.Length), exceptions);
        }

        private object ExecuteInternal(IJob job)
        {
            try
            {
                if (Before != null)
                {
                    var cancelArgs = new CancelEventArgs();
                    Before(job, cancelArgs);
                    // A veto returns the job to Unprocessed with a null result, and After is not
                    // raised.
                    if (cancelArgs.Cancel)
                    {
                        job.State = JobState.Unprocessed;
                        return null;
                    }
                }
                object result;
                // A batch is not timed as a whole; each of its sub-jobs is timed in its own
                // ExecuteInternal call.
                if (job is IBatchJob batchJob)
                    result = ExecuteBatchJobInternal(batchJob);
                else
                {
                    using (Performance.Logger("Job").Logger("{0} ({1})", GetJobTextLoging(job), job.GetType().FullName).Measure())
                    {
                        result = GetResult(job, jobExecutionHelperFactory.Create());
                    }
                }
                if (After != null)
                    After(job, result);
                return result;
            }
            catch (Exception error)
            {
                log.Error("Ошибка при выполнении задания " + job, error);
                job.State = JobState.Failed;
                job.Exception = error;
                return null;
            }
        }

        /// <summary>
        /// Static, so it is shared by every JobExecutor instance and every sub-job thread.
        /// </summary>
        private static DateTime lastAccountUpdateAttempt = DateTime.MinValue;

        private static string GetJobTextLoging(IJob job)
        {
            var jobTextLoging = job.Text();
            if (job is IDCJob dcJob)
                return $"{jobTextLoging} [dcId={dcJob.DCId}]";
            return jobTextLoging;
        }

        private object GetResult(IJob job, IJobExecutionHelper helper)
        {
            object result = null;
            // The first transaction, with no prefix, checks the job and may refresh accounts. The
            // second, prefixed with the job's DC id when it has one, runs Init and the tasks.
            using (helper.BeginTransaction(null))
            {
                if (!helper.IsActual(job))
                {
                    // Returning inside the using still disposes the holder, which finishes the
                    // transaction; the job ends NotActual, not Successful.
                    job.State = JobState.NotActual;
                    return null;
                }
                TryUpdateAccounts(job, helper);
            }
            using (helper.BeginTransaction(job))
            {
                helper.Init(job);
                job.OnChanged();
                foreach (var task in helper.GetTasks(job))
                {
                    var isMainTask = job.IsMainTask(task);
                    // A task that is not actual is skipped, unless it is the main task; then the
                    // job ends NotActual, no further tasks run and the closing OnChanged is not
                    // called.
                    if (!task.IsActual(job))
                    {
                        if (isMainTask)
                        {
                            job.State = JobState.NotActual;
                            return null;
                        }
                        continue;
                    }
                    var taskResult = task.Execute(job);
                    // Only main-task results are kept; if several tasks count as main, the last
                    // one's result wins.
                    if (isMainTask)
                        result = taskResult;
                }
                job.OnChanged();
            }
            // Reached only when no task threw; a throw leaves the using, which finishes the
            // transaction, and moves on to ExecuteInternal's catch.
            job.State = JobState.Successful;
            return result;
        }

        private void TryUpdateAccounts(IJob job, IJobExecutionHelper helper)
        {
            // Only jobs with no Account trigger the refresh, and at most once per 60 minutes after
            // a successful update; for example, after a success at 10:00, jobs until 11:00 skip
            // it.
            if (job.Account != null)
                return;
            // если организация не нашлась, то обновить все активные организации
            if (lastAccountUpdateAttempt.AddMinutes(60) > DateTime.Now)
                return;
            var updateInfos = helper.UpdateActiveAccounts();
            // The timestamp is left unchanged when any update reports an exception, so the next
            // job without an account tries again.
            if(updateInfos.Any(x => x.Exception != null))
                return;
            lastAccountUpdateAttempt = DateTime.Now;
        }

        private readonly IJobExecutionHelperFactory jobExecutionHelperFactory;
        private static readonly ILog log = LogManager.GetLogger("");
    }
}
