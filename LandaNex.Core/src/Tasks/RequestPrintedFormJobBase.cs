/*
 * Base for DC jobs that request a printed form; TTask is the main task and comes first among the
 * task types, before those of the base job. An exception is handled only when one of type
 * TException is found in its chain. That exception is then passed, with the DC and document ids,
 * to the printed-forms error processor inside a committed session container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public abstract class RequestPrintedFormJobBase<TTask, TException> : PersistedDCJob
        where TException : class, IPrintedFormsException
        where TTask : Task
    {
        protected RequestPrintedFormJobBase(JobType jobType)
            : base(jobType)
        {
        }

        protected RequestPrintedFormJobBase(JobType jobType, [NotNull] IDC dc, Guid documentId, [CanBeNull] IJobManager jobManager)
            : base(jobType, dc, documentId, jobManager)
        {
        }

        public override IJobContinuationCapability GetJobContinuationCapability()
        {
            return new NoRepeatForExceptionContinuationCapability<TException>();
        }

        public override bool IsMainTask(ITask task)
        {
            return task is TTask;
        }

        public override void ProcessException(Exception exception)
        {
            // Any other exception is ignored, and base.ProcessException is never called from this
            // override.
            var typedException = exception.FindInnerException<TException>();
            if (typedException == null)
                return;
            // The container is disposed when processing ends, whether it succeeds or throws.
            using (var container = KEContainer.Instance.Get<ISessionContainerFactory>().GetSessionCommitedContainer(true))
            {
                var errorProcessor = container.Get<IPrintedFormsErrorProcessor>();
                errorProcessor.Process(DCId, DocumentId, typedException);
            }
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            return new[] {typeof (TTask)}.Concat(base.GetTaskTypesInternal());
        }
    }
}
