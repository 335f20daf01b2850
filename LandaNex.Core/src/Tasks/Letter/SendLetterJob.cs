/*
 * Describes a retired job for sending a letter circulation. It can still be built, or reloaded
 * from storage, but it never reports itself actual, and its main task, SendLetterTask, does no
 * work. Its task list runs the pre-send tasks, then SendLetterTask, then the base tasks. Its
 * account-update tasks add an account-disabled check to the base ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter
{
    [Obsolete("Отправка писем больше не поддерживается")]
    public class SendLetterJob : SendDCJob
    {
        /// <summary>
        /// Runs without a job manager, passing null.
        /// </summary>
        public SendLetterJob(LetterDCBase dc)
            :this(dc, null)
        {
        }

        /// <summary>
        /// The base receives dc.LetterDocument as the job's document, so dc must not be null.
        /// </summary>
        public SendLetterJob(LetterDCBase dc, IJobManager jobManager)
            :base(dc, dc.LetterDocument, jobManager)
        {
        }

        [OnlyForNHibernate]
        private SendLetterJob()
        {
        }

        /// <summary>
        /// Always false, so a stored job never runs.
        /// </summary>
        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            return false;
        }

        public override string Text()
        {
            return "Отправка письма";
        }

        /// <summary>
        /// Only a SendLetterTask counts as the main task; the pre-send and base tasks in the same
        /// list do not.
        /// </summary>
        public override bool IsMainTask(ITask task)
        {
            return task is SendLetterTask;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // Pre-send tasks run before the send task, and the base tasks run after it.
            return this.GetBeforeSendDCTasks().Concat(new[] {typeof(SendLetterTask)}).Concat(base.GetTaskTypesInternal());
        }

        /// <summary>
        /// The account-disabled check is appended after all of the base account-update tasks.
        /// </summary>
        protected override IEnumerable<Type> GetUpdateAccountTasksTypes()
        {
            return base.GetUpdateAccountTasksTypes().Concat(new[] {typeof(CheckAccountDisabledTask)});
        }
    }
}
