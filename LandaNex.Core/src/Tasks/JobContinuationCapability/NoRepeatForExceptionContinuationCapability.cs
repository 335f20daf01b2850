using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability
{
    /// <summary>
    /// Задача может быть выполнена, если может быть выполнена по <see cref="DefaultJobContinuationCapability"/>
    /// и, если она завершилась ошибкой, <see cref="IJob.Exception"/> не содержит <typeparamref name="TException"/>
    /// </summary>
    public class NoRepeatForExceptionContinuationCapability<TException> : DefaultJobContinuationCapability where TException : class, _Exception
    {
        /// <summary>
        /// A failed job whose exception chain holds TException cannot run again; jobs in other
        /// runnable states are unaffected.
        /// </summary>
        public override bool CanExecute(IJob job)
        {
            return base.CanExecute(job) && CanRepeatExecution(job);
        }

        /// <summary>
        /// Never skippable, even when failed.
        /// </summary>
        public override bool CanSkip(IJob job)
        {
            return false;
        }

        private static bool CanRepeatExecution(IJob job)
        {
            // Job.Exception may be null for jobs that did not fail; FindInnerException is expected
            // to handle that.
            var internalException = job.Exception.FindInnerException<TException>();
            return job.State != JobState.Failed || internalException == null;
        }
    }
}
