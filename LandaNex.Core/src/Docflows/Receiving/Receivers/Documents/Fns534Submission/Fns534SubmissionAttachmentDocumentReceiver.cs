/*
 * Receives an attachment to an FNS 534 submission. It fetches the document content, detects the
 * attachment type and form name from that content and the file name, saves an
 * Fns534SubmissionAttachmentDocument, records each attached signature and then exports the saved
 * document. Separate injected services fetch the content, save it and handle signatures one step
 * at a time, so type detection can run between fetching and saving. The constructor rejects null
 * for every dependency.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Submission
{
	public class Fns534SubmissionAttachmentDocumentReceiver : IKELiteDocumentReceiver
	{
		public Fns534SubmissionAttachmentDocumentReceiver([NotNull] IDocumentContentReceiver documentContentReceiver,
			[NotNull] IDocumentDatabaseSaver dbSaver,
			[NotNull] ISubmissionAttachmentTypeDetector attachmentTypeDetector,
			[NotNull] ISignatureReceiver signatureReceiver,
			[NotNull] IDocumentExporter documentExporter)
		{
			this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
			this.dbSaver = dbSaver ?? throw new ArgumentNullException(nameof(dbSaver));
			this.attachmentTypeDetector = attachmentTypeDetector ?? throw new ArgumentNullException(nameof(attachmentTypeDetector));
			this.signatureReceiver = signatureReceiver ?? throw new ArgumentNullException(nameof(signatureReceiver));
			this.documentExporter = documentExporter ?? throw new ArgumentNullException(nameof(documentExporter));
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

			// The DC must be an FNS 534 submission. Any other kind of DC raises ArgumentException
			// with its type and id, before any content is fetched.
			var submissionDc = dc as IFns534SubmissionDC ?? throw new ArgumentException($@"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является представлением ФНС 534", nameof(dc));
			var fileName = landaNexDocument.Filename;
			// Content is fetched before the save because the type detector below needs to inspect
			// it.
			var documentContent = documentContentReceiver.Receive(account, submissionDc, landaNexDocument);
			// The detector takes an IDocument, so the raw content is wrapped in a DocumentProxy
			// with a fresh random Guid that is used only for this call. The detected form name
			// comes back through the out parameter and is stored in the saved document.
			var attachmentType = attachmentTypeDetector.Detect(new DocumentProxy(Guid.NewGuid(), documentContent), fileName, out var formName);
			// The factory captures the file name, the transaction creation date, the detected type
			// and the form name. The saver supplies the content to it, and the content type
			// argument is not used.
			var document = dbSaver.Save(
				submissionDc,
				landaNexDocument,
				documentContent,
				(content, contentType) => new Fns534SubmissionAttachmentDocument(submissionDc, content, fileName, transaction.CreationDate, attachmentType, formName));
			// Signatures are received only after the save, since each one is linked to the saved
			// document. When the document has no signatures, this loop does nothing.
			foreach (var landaNexSignature in landaNexDocument.Signatures)
				signatureReceiver.Receive(account, submissionDc, document, landaNexDocument, landaNexSignature);
			// Export runs last, once the document and its signatures have been stored.
			documentExporter.Export(document);
			return document;
		}

		public string DocumentType => Docflows.Models.Types.DocumentType.Fns534Submission.Attachment;

		private readonly IDocumentContentReceiver documentContentReceiver;
		private readonly IDocumentDatabaseSaver dbSaver;
		private readonly ISubmissionAttachmentTypeDetector attachmentTypeDetector;
		private readonly ISignatureReceiver signatureReceiver;
		private readonly IDocumentExporter documentExporter;
	}
}
