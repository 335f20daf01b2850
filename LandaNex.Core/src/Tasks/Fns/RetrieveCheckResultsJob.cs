/*
 * A one-session job whose single task type is AddLoadCheckResultsJobsTask, shown with
 * caller-supplied text.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class RetrieveCheckResultsJob : Job
    {
        /// <summary>
        /// account may be null; jobName is stored as given and returned by Text.
        /// </summary>
        public RetrieveCheckResultsJob([CanBeNull] IAccount account, string jobName)
            : base(JobType.jtOneSession, account)
        {
            this.jobName = jobName;
        }

        public override string Text()
        {
            return jobName;
        }

        public override bool IsMainTask(ITask task)
        {
            return task is AddLoadCheckResultsJobsTask;
        }

        /// <summary>
        /// Two such jobs are equal only if the base comparison holds and they have the same
        /// account. The static Equals treats two null accounts as equal.
        /// </summary>
        public override bool EqualsJob(IJob job)
        {
            return base.EqualsJob(job) && Equals(Account, job.Account);
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            yield return typeof(AddLoadCheckResultsJobsTask);
        }

        private readonly string jobName;
    }
}
