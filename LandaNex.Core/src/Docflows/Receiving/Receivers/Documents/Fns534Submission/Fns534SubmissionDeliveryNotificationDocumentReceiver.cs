/*
 * Receives the delivery notification (receipt) in an FNS 534 submission docflow and attaches it to
 * the document it acknowledges. The parent document is looked up by DC and transaction type
 * through a provider of parent documents that have no notification yet. If none is found, nothing
 * is stored and null is returned. Otherwise the shared IDocumentReceiver saves a
 * DeliveryNotificationDocument linked to that parent. A technological document printing task is
 * created only when the parent is itself a submission document.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Submission
{
	public class Fns534SubmissionDeliveryNotificationDocumentReceiver : IKELiteDocumentReceiver
	{
		public Fns534SubmissionDeliveryNotificationDocumentReceiver([NotNull] IFns534ParentDocumentWithoutNotificationProvider parentDocumentProvider,
			[NotNull] IDocumentReceiver documentReceiver,
			[NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager)
		{
			this.parentDocumentProvider = parentDocumentProvider ?? throw new ArgumentNullException(nameof(parentDocumentProvider));
			this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
			this.techDocPrintingBackgroundTaskManager = techDocPrintingBackgroundTaskManager ?? throw new ArgumentNullException(nameof(techDocPrintingBackgroundTaskManager));
		}

		public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
		{
			if (account == null)
				throw new ArgumentNullException(nameof(account));
			if (dc == null)
				throw new ArgumentNullException(nameof(dc));
			if (docflow == null)
				throw new ArgumentNullException(nameof(docflow));
			if (transaction == null)
				throw new ArgumentNullException(nameof(transaction));
			if (landaNexDocument == null)
				throw new ArgumentNullException(nameof(landaNexDocument));

			var submissionDc = dc as IFns534SubmissionDC ?? throw new ArgumentException($@"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является представлением ФНС 534", nameof(dc));
			// The transaction type is passed with the DC to select the parent document that this
			// notification belongs to.
			var parentDocument = parentDocumentProvider.Find(submissionDc, transaction.Type);
			// Callers get null rather than an exception when no parent qualifies, so they must
			// handle a null result.
			if (parentDocument == null)
				return null;
			// The factory captures the parent found above, so the saved notification is linked to
			// it.
			var document = documentReceiver.Receive(account, submissionDc, landaNexDocument, (content, contentType) => new DeliveryNotificationDocument(submissionDc, content, parentDocument, transaction.CreationDate), true);
			// The check reads ParentDocument from the saved document. A notification whose parent
			// is of another kind is saved but not printed.
			if (document.ParentDocument is IFns534SubmissionDocument _)
				techDocPrintingBackgroundTaskManager.CreateFor(document);
			return document;
		}

		/// <summary>
		/// Registered under the Receipt document type key.
		/// </summary>
		public string DocumentType => Docflows.Models.Types.DocumentType.Fns534Submission.Receipt;

		private readonly IFns534ParentDocumentWithoutNotificationProvider parentDocumentProvider;
		private readonly IDocumentReceiver documentReceiver;
		private readonly ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager;
	}
}
