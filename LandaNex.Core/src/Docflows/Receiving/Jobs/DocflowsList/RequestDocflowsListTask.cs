/*
 * Runs the docflows list request for a RequestDocflowsListJobBase. For each parameter entry of the
 * job, it asks the type detector which docflow types match the entry's DC type. It builds one
 * request per type with the account and the entry's date and timestamp bounds. All requests go to
 * the list service in one call, and the returned list is stored on the job and also returned as
 * the task result.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.Detectors;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Requesters;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList
{
    public class RequestDocflowsListTask : Task
    {
        public RequestDocflowsListTask(
            [NotNull] IDocflowTypeDetector docflowTypeDetector,
            [NotNull] IKELiteDocflowsListService docflowsListService)
        {
            if (docflowTypeDetector == null)
                throw new ArgumentNullException("docflowTypeDetector");
            if (docflowsListService == null)
                throw new ArgumentNullException("docflowsListService");
            this.docflowTypeDetector = docflowTypeDetector;
            this.docflowsListService = docflowsListService;
        }

        protected override object DoExecute(IJob job)
        {
            // A job of any other type fails with ArgumentException naming the job parameter.
            var requestJob = job as RequestDocflowsListJobBase;
            if (requestJob == null)
                throw new ArgumentException("Задача должна иметь производный от 'RequestDocflowsListJobBase' тип", "job");

            var docflows = docflowsListService.GetDocflowsList(CreateRequests(requestJob));
            requestJob.DocflowsGettingResult = docflows;
            return docflows;
        }

        /// <summary>
        /// Lazy iterator: requests are built only as the service enumerates them, and that is also
        /// when ParametersCollection may first be built. Two parameter entries whose DC types
        /// detect to three and one docflow types give four requests.
        /// </summary>
        private IEnumerable<LandaNexDocflowsListRequest> CreateRequests(RequestDocflowsListJobBase requestJob)
        {
            foreach (var jobParameters in requestJob.ParametersCollection)
            {
                foreach (string type in docflowTypeDetector.DetectFor(jobParameters.DCType))
                {
                    yield return new LandaNexDocflowsListRequest(
                        requestJob.GetAccount(),
                        type,
                        jobParameters.LastChangeDateTimeUTCFrom,
                        jobParameters.LastChangeDateTimeUTCTo,
                        jobParameters.TimestampFrom,
                        jobParameters.TimestampTo);
                }
            }
        }

        private readonly IDocflowTypeDetector docflowTypeDetector;
        private readonly IKELiteDocflowsListService docflowsListService;
    }
}
