/*
 * Sends a job's result on by its runtime type: a PackageInfoList goes with the job to the log
 * processor, and anything else goes to the docflow-list processor.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;
using TelnoVik.GARLENOR.ReportsSender.Jobs.DocflowsList;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    /// <summary>
    /// A package list goes to the log processor; a finished docflow-list job goes to the docflow
    /// processor. Other results need nothing.
    /// </summary>
    public class JobResultProcessor : IJobResultProcessor
    {
        public JobResultProcessor([NotNull] ILogJobResultProcessor logJobResultProcessor, [NotNull] RequestDocflowsListJobResultProcessor requestDocflowsListJobResultProcessor)
        {
            this.logJobResultProcessor = logJobResultProcessor;
            this.requestDocflowsListJobResultProcessor = requestDocflowsListJobResultProcessor;
        }

        public void Process(IJob job, object result)
        {
            // "as" gives null both for a null result and for any other type, so both go to the
            // else branch.
            var packageInfoList = result as PackageInfoList;
            if(packageInfoList != null)
                logJobResultProcessor.Process(job, packageInfoList);
            else
                requestDocflowsListJobResultProcessor.Process(job);
        }

        private readonly ILogJobResultProcessor logJobResultProcessor;
        private readonly RequestDocflowsListJobResultProcessor requestDocflowsListJobResultProcessor;
    }
}
