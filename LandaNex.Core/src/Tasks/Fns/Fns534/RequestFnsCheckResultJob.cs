/*
 * A job that loads the check result for one FNS-534 report. It carries the server CheckTask to
 * read and lists RequestFnsCheckResultTask as its main task, ahead of the base job's tasks. It
 * reports itself as out of date when the DC is gone, the DC can no longer load a result, or the
 * check is missing or still running.
 */
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
    public class RequestFnsCheckResultJob : FnsReportDCJob
    {
        [OnlyForNHibernate]
        protected RequestFnsCheckResultJob()
            : base(JobType.jtStandard)
        {
        }

        /// <summary>
        /// Lets code in this assembly create the job with a job type other than jtStandard.
        /// </summary>
        internal RequestFnsCheckResultJob(JobType jobType)
            : base(jobType)
        {
        }

        public RequestFnsCheckResultJob([NotNull] IDocument parentDocument, CheckTask checkTask, IJobManager jobManager = null)
            : base(JobType.jtStandard, parentDocument, jobManager)
        {
            CheckTask = checkTask;
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RequestFnsCheckResultTask;
        }

        /// <summary>
        /// This property may be null. IsActual then returns false, while the retriever instead
        /// requests the task through the async task.
        /// </summary>
        public CheckTask CheckTask { get; set; }

        /// <summary>
        /// Continuation is tied to IProcessErrorAfterJobException, the interface that
        /// CannotCreateWarrantException implements and that the retriever's failure paths use.
        /// </summary>
        public override IJobContinuationCapability GetJobContinuationCapability()
        {
            return new NoRepeatForExceptionContinuationCapability<IProcessErrorAfterJobException>();
        }

        /// <summary>
        /// The DC is looked up before the base check runs, so it is fetched even when base.IsActual
        /// returns false.
        /// </summary>
        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            var dc = dcManager.FindDC(DCId);
            return base.IsActual(dcManager, jobQueueEditor)
                   && dc != null
                   && dc.CanLoadCheckResult
                   && CheckTask != null
                   && !CheckTask.IsExecuting;
        }

        protected override System.Collections.Generic.IEnumerable<System.Type> GetTaskTypesInternal()
        {
            // RequestFnsCheckResultTask comes first, followed by the task types of the base job.
            return System.Linq.Enumerable.Concat(new[]
                {
                    typeof(RequestFnsCheckResultTask)
                }, base.GetTaskTypesInternal());
        }

        protected override string Name
        {
            get { return "Получение результата проверки отчета"; }
        }
    }
}
