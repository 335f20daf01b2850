/*
 * Keeps the local document circulation in step with printed-form tasks. It clears earlier printed
 * forms and their orders, and records a new order together with a placeholder printed-form
 * document. It also stores a failure marker. The placeholder documents have empty content of type
 * PlainUTF8 and differ only in PrintFormStatus.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService
{
    public class PrintedFormManager : IPrintedFormManager
    {
        public PrintedFormManager([NotNull] IDCManager dcManager, [NotNull] IPrintedFormOrderManager orderManager)
        {
            if (dcManager == null)
                throw new ArgumentNullException("dcManager");
            if (orderManager == null)
                throw new ArgumentNullException("orderManager");
            this.dcManager = dcManager;
            this.orderManager = orderManager;
        }

        /// <summary>
        /// Removes every PrintedFormDocument whose parent id is document.Id, then every order for
        /// the document, so a new print request starts with no leftovers.
        /// </summary>
        public void RemovePreviousPrintedFormInfo(IDC dc, IDocument document)
        {
            if (dc == null)
                throw new ArgumentNullException("dc");
            if (document == null)
                throw new ArgumentNullException("document");
            dcManager.RemoveAllDocumentsForParent<PrintedFormDocument>(dc, document.Id);
            orderManager.RemoveAllForDocument(document);
        }

        /// <summary>
        /// The order is created before the placeholder is added. The placeholder is attached to
        /// document.DC, while the dc argument is only null-checked and passed to the order manager.
        /// </summary>
        public PrintedFormOrder CreateFormOrder(Guid taskId, IAccount account, IDC dc, IDocument document)
        {
            if (account == null)
                throw new ArgumentNullException("account");
            if (dc == null)
                throw new ArgumentNullException("dc");
            if (document == null)
                throw new ArgumentNullException("document");
            var order = orderManager.Create(taskId, account, dc, document);
            dcManager.AddPrintedFormDocument(document.DC, document, MemoryData.Empty, ContentType.PlainUTF8, PrintFormStatus.Preparing);
            return order;
        }

        /// <summary>
        /// No null checks are made here. After storing the status placeholder, the DC's read state
        /// is changed with false.
        /// </summary>
        public void AddFailedPrintedForm(IDC dc, IDocument document, PrintFormStatus status)
        {
            dcManager.AddPrintedFormDocument(dc, document, MemoryData.Empty, ContentType.PlainUTF8, status);
            dcManager.ChangeReadState(false, dc);
        }

        private readonly IDCManager dcManager;
        private readonly IPrintedFormOrderManager orderManager;
    }
}
