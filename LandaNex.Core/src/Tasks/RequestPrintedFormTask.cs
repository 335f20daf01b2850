/*
 * Task that requests a printed form for one document of a persisted circulation job and returns
 * the order created by the implementation. It is considered not actual when the document is
 * missing or has no content, or when the printed form already linked to that document is still
 * being prepared. This stops duplicate requests.
 */
using System;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class RequestPrintedFormTask : Task
    {
        public RequestPrintedFormTask(IDCManager dcManager, IRequestPrintedFormTaskImpl taskImpl)
        {
            this.dcManager = dcManager;
            this.taskImpl = taskImpl;
        }
        
        public override bool IsActual(IJob job)
        {
            if (!base.IsActual(job))
                return false;
            IPersistedDCJob dcJob = (IPersistedDCJob)job;
            IDC dc = dcJob.GetDC<IDC>(dcManager);
            // GetDC is called here and again in DoExecute, so the circulation is loaded twice when
            // the task runs.
            return !Skip(dc, dcJob.DocumentId);
        }

        protected override object DoExecute(IJob job)
        {
            IPersistedDCJob dcJob = (IPersistedDCJob)job;
            IDC dc = dcJob.GetDC<IDC>(dcManager);
            // GetDocument is used here, while Skip uses FindDocument. IsActual is what filters out
            // a missing document before this point.
            IDocument document = dc.GetDocument(dcJob.DocumentId);
            IAccount account = dc.GetAccount();
        
            return taskImpl.Execute(account, dc, document);
        }

        private bool Skip(IDC dc, Guid documentId)
        {
            IDocument documentToPrint = dc.FindDocument(documentId);
            if (documentToPrint == null || !documentToPrint.HasContent())
                return true;
            // Only the first printed form whose parent is this document is checked. Forms with no
            // parent are ignored.
            PrintedFormDocument printedForm = dc.FindDocuments<PrintedFormDocument>().FirstOrDefault(x => x.ParentDocument != null && x.ParentDocument.Id == documentToPrint.Id);
            // A form in any status other than Preparing, or no form at all, lets the request go
            // ahead.
            return printedForm != null && printedForm.Status == PrintFormStatus.Preparing;
        }

        private readonly IDCManager dcManager;
        private readonly IRequestPrintedFormTaskImpl taskImpl;
    }
}
