/*
 * After a docflows-list job has finished, queues one docflow request job for each docflow in that
 * job's result. Jobs of other types, and a null or empty result, add nothing.
 */
using System;
using System.Linq;
using LandaNex;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.JobCreation;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools
{
    public class RequestDocflowJobsAdder : IRequestDocflowJobsAdder
    {
        public RequestDocflowJobsAdder(
            [NotNull] IRequestLandaNexDocflowJobFactory jobFactory,
            [NotNull] IJobQueueEditor jobQueueEditor)
        {
            this.jobFactory = jobFactory ?? throw new ArgumentNullException(nameof(jobFactory));
            this.jobQueueEditor = jobQueueEditor ?? throw new ArgumentNullException(nameof(jobQueueEditor));
        }

        public void AddJobs(IJob job)
        {
            if (job == null)
                throw new ArgumentNullException(nameof(job));
            // Only RequestDocflowsListJobBase carries a docflows result; any other job type
            // returns silently.
            if (!(job is RequestDocflowsListJobBase requestDocflowsListJob))
                return;
            if (requestDocflowsListJob.DocflowsGettingResult == null || requestDocflowsListJob.DocflowsGettingResult.Count == 0)
                return;
            // Every created job reuses the list job's MetricsEventId, so all of them report under
            // the same metrics event.
            jobQueueEditor.AddJobs(CreateJobs(requestDocflowsListJob.DocflowsGettingResult, job, requestDocflowsListJob.MetricsEventId));
        }

        /// <summary>
        /// The account is fetched once, eagerly. The Select is lazy, so the factory runs only when
        /// jobQueueEditor enumerates the sequence. An unsupported docflow type therefore throws
        /// from inside the editor's AddJobs.
        /// </summary>
        private System.Collections.Generic.IEnumerable<IJob> CreateJobs(System.Collections.Generic.List<LandaNexDocflow> docflowsList, IJob job, Guid metricsId)
        {
            var account = job.GetAccount();
            return docflowsList.Select(
                x =>
                    jobFactory.CreateJob(account, x, metricsId)
                );
        }

        private readonly IRequestLandaNexDocflowJobFactory jobFactory;
        private readonly IJobQueueEditor jobQueueEditor;
    }
}
