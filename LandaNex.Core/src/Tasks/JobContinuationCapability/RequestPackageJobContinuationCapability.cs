namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability
{
    /// <summary>
    /// Определяет возможности выполнения <see cref="JobType.jtRequestPackage"/> задач
    /// Задачи могут быть выполнены повторно, если не завершились ошибкой
    /// или ошибка транспортная
    /// </summary>
    public sealed class RequestPackageJobContinuationCapability : DefaultJobContinuationCapability
    {
        /// <summary>
        /// A failed job runs again only if its error is a transport error.
        /// </summary>
        public override bool CanExecute(IJob job)
        {
            return base.CanExecute(job) && CanRepeatExecution(job);
        }

        /// <summary>
        /// Any non-failed state counts as repeatable; for a failed job the base transport check
        /// decides.
        /// </summary>
        public override bool CanRepeatExecution(IJob job)
        {
            return job.State != JobState.Failed || base.CanRepeatExecution(job);
        }
    }
}
