/*
 * Loads the stored FSS DC for the job's DCId and takes the job's docflow, then hands both to the
 * remover, which decides which saved documents to delete. The task returns null.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Fss
{
    public class RemoveIrrelevantSavedDocumentsTask : Task
    {
        public RemoveIrrelevantSavedDocumentsTask([NotNull] IIrrelevantSavedDocumentsRemover irrelevantDocumentsRemover, [NotNull] IFssManager fssManager)
        {
            if(irrelevantDocumentsRemover == null)
                throw new ArgumentNullException("irrelevantDocumentsRemover");
            if(fssManager == null)
                throw new ArgumentNullException("fssManager");
            this.irrelevantDocumentsRemover = irrelevantDocumentsRemover;
            this.fssManager = fssManager;
        }

        protected override object DoExecute(IJob job)
        {
            var docflowJob = (RequestLandaNexDocflowJobBase)job;
            // The DC comes from the FSS manager and the docflow from the job, so the remover gets
            // both the stored DC and the docflow received for this job; a job without a docflow
            // stops here.
            var dc = fssManager.Get(docflowJob.DCId);
            var docflow = docflowJob.GetDocflowOrThrowException();
            irrelevantDocumentsRemover.Remove(dc, docflow);
            return null;
        }

        private readonly IIrrelevantSavedDocumentsRemover irrelevantDocumentsRemover;
        private readonly IFssManager fssManager;
    }
}
