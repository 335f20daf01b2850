/*
 * Job task that asks the decrypted-content-sending creation service to create background tasks for
 * a request package job, passing the job's account, package info and external package. It expects
 * the job to be an IRequestPackageJob. Any failure from the service is logged and swallowed, and
 * the task always returns null.
 */
using System;

using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.DecryptedContentSending
{
    [Obsolete("This task uses ExternPackage that will be removed in future. Use LandaNex.Core.Docflows.Jobs.AddSendDecryptedContentBackgroundTask instead.")]
    public class AddSendDecryptedContentBackgroundTask : Task
    {
        public AddSendDecryptedContentBackgroundTask([NotNull] IDecryptedContentSendingBackgroundTasksCreationService backgroundTasksCreationService)
        {
            this.backgroundTasksCreationService = backgroundTasksCreationService ?? throw new ArgumentNullException("backgroundTasksCreationService");
        }

        protected override object DoExecute(IJob job)
        {
            // The cast runs before the try block, so any other job type throws
            // InvalidCastException that the logging handler below does not catch.
            var requestPackageJob = (IRequestPackageJob)job;
            try
            {
                backgroundTasksCreationService.CreateForDCRequesting(job.GetAccount(), requestPackageJob.PackageInfo, requestPackageJob.ExternPackage);
            }
            catch(Exception e)
            {
                // Exceptions are logged but not rethrown, so a failure to create the background
                // tasks never fails this job.
                AddSendDecryptedContentBackgroundTask.log.Error("AddSendDecryptedContentBackgroundTask. Error while trying to create task", e);
            }
            return null;
        }

        private readonly IDecryptedContentSendingBackgroundTasksCreationService backgroundTasksCreationService;
        private static readonly ILog log = LogManager.GetLogger("");
        private const string taskName = "AddSendDecryptedContentBackgroundTask";
    }
}
