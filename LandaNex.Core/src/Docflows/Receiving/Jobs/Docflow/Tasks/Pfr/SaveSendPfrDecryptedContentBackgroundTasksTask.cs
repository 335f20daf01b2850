/*
 * Finds each document in the job's PFR report DC that implements IHasDecryptedContentSentSign and
 * asks the creator to create background tasks for sending its decrypted content. The task returns
 * null.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Pfr
{
    public class SaveSendPfrDecryptedContentBackgroundTasksTask : Task
    {
        public SaveSendPfrDecryptedContentBackgroundTasksTask(
            [NotNull] IDCManager<IPFRReportDC> dcManager,
            [NotNull] IPfrDecryptedContentSendingBackgroundTasksCreator backgroundTasksCreator)
        {
            if(dcManager == null)
                throw new ArgumentNullException("dcManager");
            if(backgroundTasksCreator == null)
                throw new ArgumentNullException("backgroundTasksCreator");
            this.dcManager = dcManager;
            this.backgroundTasksCreator = backgroundTasksCreator;
        }

        protected override object DoExecute(IJob job)
        {
            var kelJob = (RequestLandaNexDocflowJobBase)job;
            // The DC is loaded by the job's DCId, so it must already be saved when this task runs.
            var dc = dcManager.Get(kelJob.DCId);
            // With no matching documents the loop body never runs and no tasks are created; each
            // matching document gets its own CreateSafely call.
            foreach ( var docWithSmev in dc.FindDocuments<IHasDecryptedContentSentSign>() )
                backgroundTasksCreator.CreateSafely(docWithSmev);
            return null;
        }

        private readonly IDCManager<IPFRReportDC> dcManager;
        private readonly IPfrDecryptedContentSendingBackgroundTasksCreator backgroundTasksCreator;
    }
}
