namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    /// <summary>
    /// The job controller and the jobs window, built together by JobExecutionStuffInitializer.
    /// </summary>
    public class JobsExecutionStuff
    {
        public JobExecutionController JobController { get; set; }

        public JobBackgroundWorkerForm JobForm { get; set; }
    }
}
