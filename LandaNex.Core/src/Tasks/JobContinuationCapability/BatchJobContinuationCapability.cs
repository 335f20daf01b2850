namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability
{
    /// <summary>
    /// Определяет возможности выполнения батчевых задач
    /// Батчевые задачи могут быть выполнены повторно при любом исключении
    /// </summary>
    public class BatchJobContinuationCapability : DefaultJobContinuationCapability
    {
        /// <summary>
        /// Repeats after any exception, not only transport errors.
        /// </summary>
        public override bool CanRepeatExecution(IJob job)
        {
            return true;
        }
    }
}
