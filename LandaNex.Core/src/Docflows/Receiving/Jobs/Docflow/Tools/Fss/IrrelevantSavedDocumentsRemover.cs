/*
 * Deletes documents stored in an FSS circulation that no longer appear in any transaction of the
 * received docflow. Remove narrows the stored documents to those whose kind may be deleted and
 * builds the set of ids carried by all received transactions. It then asks the FSS manager to
 * delete each candidate whose id is absent from that set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Fss;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Fss
{
    public class IrrelevantSavedDocumentsRemover : IIrrelevantSavedDocumentsRemover
    {
        public IrrelevantSavedDocumentsRemover([NotNull] IFssManager fssManager)
        {
            if(fssManager == null)
            {
                throw new ArgumentNullException("fssManager");
            }

            this.fssManager = fssManager;
        }

        public void Remove(IFssDC dc, LandaNexDocflow docflow)
        {
            if(dc == null)
            {
                throw new ArgumentNullException("dc");
            }
            if(docflow == null)
            {
                throw new ArgumentNullException("docflow");
            }

            // Despite its name, this holds every removable stored document, not yet checked
            // against the received ids. The query is lazy and runs only in the foreach below.
            var missingDocuments = dc.GetDocuments().Where(CanBeRemoved);
            // Ids from every transaction go into one set, so a document counts as received if any
            // transaction carries it. A docflow with no transactions makes every removable
            // document irrelevant.
            var receivedDocumentsIds = new HashSet<Guid>(docflow.Transactions
                                                                 .SelectMany(transaction => transaction.Documents)
                                                                 .Select(document => document.Id));
            var irrelevantSavedDocumentsIds = missingDocuments.Where(document => IsMissingInReceivedDocuments(document, receivedDocumentsIds));
            foreach(var documentToRemove in irrelevantSavedDocumentsIds)
            {
                fssManager.RemoveDocument(documentToRemove);
            }
        }

        private bool IsMissingInReceivedDocuments([NotNull] IDocument savedDocument, [NotNull] HashSet<Guid> receivedDocumentsIds)
        {
            return !receivedDocumentsIds.Contains(savedDocument.Id);
        }

        /// <summary>
        /// Reports, printed forms whose parent is a report, check documents, report confirmations
        /// and unreceived documents are kept whatever was received. Any other document is a
        /// candidate, including a printed form whose parent is not a report.
        /// </summary>
        private bool CanBeRemoved([NotNull] IDocument document)
        {
            return !(document is FssReportDocument) &&
                   !IsPrintedFormOfReport(document) &&
                   !(document is CheckDocument) &&
                   !(document is FssReportConfirmationDocument) &&
                   !(document is UnreceivedDocument);
        }

        private static bool IsPrintedFormOfReport([NotNull] IDocument document)
        {
            var printedFormDocument = document as PrintedFormDocument;
            return printedFormDocument != null && printedFormDocument.ParentDocument is FssReportDocument;
        }

        private readonly IFssManager fssManager;
    }
}
