/*
 * Sets the defaults for jobs: Init does nothing, no subjects are returned and the job always
 * counts as actual. GetTaskTypes builds the ordered task pipeline. The account update tasks come
 * first, then account validation and the subject personificator update, and then whatever the
 * subclass yields from GetTaskTypesInternal.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public abstract class Job : JobBase
    {
        protected Job(JobType jobType, [CanBeNull] IAccount account)
            : base(jobType, account)
        {
        }

        public override void Init(IDCManager dcManager)
        {
        }

        public override IEnumerable<Type> GetTaskTypes()
        {
            // A fresh list is built on each call, so callers may change it without affecting the
            // job.
            var result = new List<Type>();
            result.AddRange(GetUpdateAccountTasksTypes());
            result.Add(typeof(ValidateAccountTask));
            result.Add(typeof(UpdateSubjectPersonificatorDetailsTask));
            result.AddRange(GetTaskTypesInternal());
            return result;
        }

        public override ISubject[] GetSubjects(IDCManager dcManager)
        {
            return new ISubject[0];
        }

        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            return true;
        }

        /// <summary>
        /// Subclasses can override this to replace or drop the account update step. By default it
        /// yields UpdateAccountTask alone.
        /// </summary>
        protected virtual IEnumerable<Type> GetUpdateAccountTasksTypes()
        {
            yield return typeof(UpdateAccountTask);
        }

        protected abstract IEnumerable<Type> GetTaskTypesInternal();
    }
}
