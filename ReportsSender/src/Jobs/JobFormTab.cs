namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    /// <summary>
    /// The tabs of the jobs window: the running jobs and the errors met.
    /// </summary>
    public enum JobFormTab
    {
        Job,
        Errors,
    }
}
