/*
 * Creates the request job for one docflow, choosing the job class by DocflowType. There are two
 * public entry points. The first takes an IBadDCInfo record, converts it with the injected
 * converter and uses the record's own account. The second takes an account and an already built
 * docflow. Every job gets the same constructor arguments: the account, a name from the name
 * resolver, the shared exception processor and metrics sender, the docflow, a retry flag and the
 * metrics event id.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.JobCreation
{
    public class RequestLandaNexDocflowJobFactory : IRequestLandaNexDocflowJobFactory
    {
        public RequestLandaNexDocflowJobFactory(
            [NotNull] IKELiteDocflowConverter docflowConverter,
            [NotNull] IRequestLandaNexDocflowJobNameResolver jobNameResolver,
            [NotNull] IRequestLandaNexDocflowJobExceptionProcessor jobExceptionProcessor,
            [NotNull] IRequestDocflowsMetricsSender metricsSender)
        {
            this.docflowConverter = docflowConverter ?? throw new ArgumentNullException(nameof(docflowConverter));
            this.jobNameResolver = jobNameResolver ?? throw new ArgumentNullException(nameof(jobNameResolver));
            this.jobExceptionProcessor = jobExceptionProcessor ?? throw new ArgumentNullException(nameof(jobExceptionProcessor));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
        }

        /// <summary>
        /// Jobs built from a bad DC record are always flagged isRetry true.
        /// AccountLastPackageDateTimeUpdater, reached through the exception processor, leaves the
        /// last package date unchanged when that flag is set.
        /// </summary>
        public IJob CreateJob(IBadDCInfo badDC, Guid metricsEventId)
        {
            if (badDC == null)
                throw new ArgumentNullException(nameof(badDC));
            // Conversion runs before the type dispatch. A record without an organization id
            // therefore fails with the converter's ArgumentException, and no job or job name is
            // created.
            return CreateJob(badDC.Account, docflowConverter.Convert(badDC), true, metricsEventId);
        }

        /// <summary>
        /// Used for docflows from a listing result (RequestDocflowJobsAdder calls this overload);
        /// such jobs are created with isRetry false.
        /// </summary>
        public IJob CreateJob(IAccount account, LandaNexDocflow docflowMetaData, Guid metricsEventId)
        {
            return CreateJob(account, docflowMetaData, false, metricsEventId);
        }

        /// <summary>
        /// The type is compared branch by branch, and the name resolver runs only inside the
        /// matching branch. For example, Type SfrReport yields a RequestSfrReportLandaNexDocflowJob
        /// named by jobNameResolver.Resolve. An unsupported type reaches the final throw without
        /// resolving any name.
        /// </summary>
        private IJob CreateJob(IAccount account, LandaNexDocflow docflowMetaData, bool isRetry, Guid metricsEventId)
        {
            // Only the docflow is null-checked here; account is passed on to the job as given.
            if (docflowMetaData == null)
                throw new ArgumentNullException(nameof(docflowMetaData));

            if (docflowMetaData.Type == DocflowType.Fns534Report)
                return new RequestFns534ReportLandaNexDocflowJob(account, jobNameResolver.Resolve(docflowMetaData), jobExceptionProcessor, metricsSender, docflowMetaData, isRetry, metricsEventId);
            if (docflowMetaData.Type == DocflowType.StatReport)
                return new RequestStatReportLandaNexDocflowJob(account, jobNameResolver.Resolve(docflowMetaData), jobExceptionProcessor, metricsSender, docflowMetaData, isRetry, metricsEventId);

            if (docflowMetaData.Type == DocflowType.FssReport)
                return new RequestFssReportLandaNexDocflowJob(account, jobNameResolver.Resolve(docflowMetaData), jobExceptionProcessor, metricsSender, docflowMetaData, isRetry, metricsEventId);

            if (docflowMetaData.Type == DocflowType.Fns534Ion)
                return new RequestFns534IonLandaNexDocflowJob(account, jobNameResolver.Resolve(docflowMetaData), jobExceptionProcessor, metricsSender, docflowMetaData, isRetry, metricsEventId);

            if (docflowMetaData.Type == DocflowType.Fns534Submission)
                return new RequestFns534SubmissionLandaNexDocflowJob(account, jobNameResolver.Resolve(docflowMetaData), jobExceptionProcessor, metricsSender, docflowMetaData, isRetry, metricsEventId);

            if (docflowMetaData.Type == DocflowType.SfrReport)
                return new RequestSfrReportLandaNexDocflowJob(account, jobNameResolver.Resolve(docflowMetaData), jobExceptionProcessor, metricsSender, docflowMetaData, isRetry, metricsEventId);

            if (docflowMetaData.Type == DocflowType.PfrReport)
                return new RequestPfrReportLandaNexDocflowJob(account, jobNameResolver.Resolve(docflowMetaData), jobExceptionProcessor, metricsSender, docflowMetaData, isRetry, metricsEventId);

            // Any type without a branch above throws, so a new DocflowType needs a job class here
            // and a main transaction type in LandaNexDocflowMainTransactionTypeResolver.
            throw new ArgumentException("Неподдерживаемый тип ДО: '" + docflowMetaData.Type + "'", nameof(docflowMetaData));
        }

        private readonly IKELiteDocflowConverter docflowConverter;
        private readonly IRequestLandaNexDocflowJobNameResolver jobNameResolver;
        private readonly IRequestLandaNexDocflowJobExceptionProcessor jobExceptionProcessor;
        private readonly IRequestDocflowsMetricsSender metricsSender;
    }
}
