/*
 * Describes the standard job that sends a letter to PFR and reports the DCSending category. Its
 * task list runs the shared before-send tasks first, then SendPfrLetterTask, then the base tasks.
 * Account updates add CheckAccountDisabledTask after the base ones. IsActual reports false
 * whatever manager or queue is passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PfrLetters
{
    ///<summary>
    /// Задача отправки письма в ПФР
    ///</summary>
    ///<remarks>
    /// писем больше не поддерживаем
    ///</remarks>
    [Obsolete("Отправка писем больше не поддерживается")]
    internal class SendPfrLetterJob : PfrLetterJob, ISendDCJob
    {
        /// <summary>
        /// Passes a null job manager, which the main constructor marks as allowed.
        /// </summary>
        public SendPfrLetterJob([NotNull] ILetterDCBase dc)
            : this(dc, null)
        {
        }

        /// <summary>
        /// dc.LetterDocument must be set, because its Id becomes the job's document id.
        /// </summary>
        public SendPfrLetterJob([NotNull] ILetterDCBase dc, [CanBeNull] IJobManager jobManager)
            : base(JobType.jtStandard, dc, dc.LetterDocument.Id, jobManager)
        {
        }

        [OnlyForNHibernate]
        private SendPfrLetterJob()
            : base(JobType.jtStandard)
        {
        }

        public override string Text()
        {
            return "Отправка письма в ПФР";
        }

        public override bool IsMainTask(ITask task)
        {
            return task is SendPfrLetterTask;
        }

        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            return false;
        }

        public override JobCategory JobCategory
        {
            get { return JobCategory.DCSending; }
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            return this.GetBeforeSendDCTasks().Concat(new[] {typeof(SendPfrLetterTask)}).Concat(base.GetTaskTypesInternal());
        }

        protected override IEnumerable<Type> GetUpdateAccountTasksTypes()
        {
            // CheckAccountDisabledTask is appended after the base account-update task types.
            return base.GetUpdateAccountTasksTypes().Concat(new[] {typeof(CheckAccountDisabledTask)});
        }
    }
}
