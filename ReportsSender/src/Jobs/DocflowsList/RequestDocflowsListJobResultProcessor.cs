/*
 * Handles a completed job, and acts only on a docflow-list job that has a received list. The
 * chooser narrows that list and may ask the user for a start day, or it may return nothing. For
 * each docflow that remains, the factory builds a request job with the list job's account and
 * metrics event id. These jobs go into the queue behind the list job.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.JobCreation;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs.DocflowsList
{
    /// <summary>
    /// After a docflow-list job, puts one request job for each chosen docflow right after it in the
    /// queue.
    /// </summary>
    public class RequestDocflowsListJobResultProcessor
    {
        public RequestDocflowsListJobResultProcessor([NotNull] LandaNexDocflowsChooser landaNexDocflowsChooser, [NotNull] IRequestLandaNexDocflowJobFactory requestLandaNexDocflowJobFactory, [NotNull] IJobQueueManager jobQueueManager)
        {
            this.landaNexDocflowsChooser = landaNexDocflowsChooser ?? throw new ArgumentNullException("landaNexDocflowsChooser");
            this.requestLandaNexDocflowJobFactory = requestLandaNexDocflowJobFactory ?? throw new ArgumentNullException("requestLandaNexDocflowJobFactory");
            this.jobQueueManager = jobQueueManager ?? throw new ArgumentNullException("jobQueueManager");
        }

        public void Process([NotNull] IJob job)
        {
            var listJob = job as RequestDocflowsListJobBase;
            // Other kinds of job, and list jobs that brought no result, leave the queue unchanged.
            if(listJob == null || listJob.DocflowsGettingResult == null)
                return;
            // This can open the start-day form on a first receiving; if the user picks no date,
            // the list comes back empty.
            var docflows = landaNexDocflowsChooser.Choose(listJob, listJob.DocflowsGettingResult);
            // With nothing chosen, the queue is not touched.
            if(docflows.Count == 0)
                return;
            // ToList builds every job, in the chooser's order, before any of them reaches the
            // queue.
            var jobs = docflows.Select(docflow => requestLandaNexDocflowJobFactory.CreateJob(listJob.Account, docflow, listJob.MetricsEventId)).ToList();
            jobQueueManager.InsertAfter(listJob, jobs);
        }

        private readonly LandaNexDocflowsChooser landaNexDocflowsChooser;
        private readonly IRequestLandaNexDocflowJobFactory requestLandaNexDocflowJobFactory;
        private readonly IJobQueueManager jobQueueManager;
    }
}
