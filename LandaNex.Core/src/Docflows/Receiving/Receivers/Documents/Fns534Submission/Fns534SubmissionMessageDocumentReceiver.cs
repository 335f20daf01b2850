/*
 * Receives the main FNS 534 submission message and binds its DC to an organization. The content is
 * fetched and saved as an Fns534SubmissionDocument. The INN/KPP read from that document then
 * select an account and organization, which the DC manager assigns to the DC. After that the
 * content hash and file name are recorded, every signature is received against the saved document,
 * and the document is exported. Each step after the save works on the saved document, so the save
 * must come first.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Submission
{
	public class Fns534SubmissionMessageDocumentReceiver : IKELiteDocumentReceiver
	{
		public Fns534SubmissionMessageDocumentReceiver([NotNull] IDocumentContentReceiver documentContentReceiver,
			[NotNull] IDocumentDatabaseSaver dbSaver,
			[NotNull] IFormatsDocumentGetter formatsDocumentGetter,
			[NotNull] IDocumentContentHashManager documentContentHashManager,
			[NotNull] IFnsAccountSelector accountSelector,
			[NotNull] IFns534SubmissionDCManager dcManager,
			[NotNull] IFnsDocumentFilenameManager filenameManager,
			[NotNull] ISignatureReceiver signatureReceiver,
			[NotNull] IDocumentExporter documentExporter)
		{
			this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
			this.dbSaver = dbSaver ?? throw new ArgumentNullException(nameof(dbSaver));
			this.formatsDocumentGetter = formatsDocumentGetter ?? throw new ArgumentNullException(nameof(formatsDocumentGetter));
			this.documentContentHashManager = documentContentHashManager ?? throw new ArgumentNullException(nameof(documentContentHashManager));
			this.accountSelector = accountSelector ?? throw new ArgumentNullException(nameof(accountSelector));
			this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
			this.filenameManager = filenameManager ?? throw new ArgumentNullException(nameof(filenameManager));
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

			// The DC must be an FNS 534 submission, or ArgumentException is raised with its type
			// and id before any content is fetched.
			var submissionDc = dc as IFns534SubmissionDC ?? throw new ArgumentException($@"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является представлением ФНС 534", nameof(dc));
			var documentContent = documentContentReceiver.Receive(account, submissionDc, landaNexDocument);
			// The factory passes the formats getter into the new document, and the saver's content
			// type argument is not used.
			var document = dbSaver.Save(submissionDc, landaNexDocument, documentContent, (content, contentType) => new Fns534SubmissionDocument(submissionDc, content, transaction.CreationDate, formatsDocumentGetter));
			// The organization is chosen from the saved document's own INN/KPP, with the docflow's
			// organization id and the current account passed to the selector alongside them.
			AssignOrganization(account, docflow, submissionDc, document);
			// The hash and file name are recorded per saved document, after the organization has
			// been assigned.
			documentContentHashManager.SaveHash(document);
			filenameManager.SaveFilename(document);
			// Each signature is linked to the saved document. When there are no signatures, this
			// loop does nothing.
			foreach (var landaNexSignature in landaNexDocument.Signatures)
				signatureReceiver.Receive(account, submissionDc, document, landaNexDocument, landaNexSignature);
			// Export runs last, once the organization, hash, file name and signatures are all in
			// place.
			documentExporter.Export(document);
			return document;
		}

		public string DocumentType => Docflows.Models.Types.DocumentType.Fns534Submission.Message;

		/// <summary>
		/// Builds the selector parameters from the submission's INN/KPP, asks the selector for a
		/// suitable account and organization, and stores whatever it returns on the DC through the
		/// DC manager.
		/// </summary>
		private void AssignOrganization(IAccount account, LandaNexDocflow docflow, IFns534SubmissionDC submissionDc, IFns534SubmissionDocument submission)
		{
			var selectorParams = new FnsAccountSelectorParams(submission.GetInnKpp());
			var accountAndOrganization = accountSelector.FindSuitableAccount(selectorParams, docflow.OrganizationId, account);
			dcManager.AssignOrganization(submissionDc, accountAndOrganization);
		}

		private readonly IDocumentContentHashManager documentContentHashManager;
		private readonly IFnsAccountSelector accountSelector;
		private readonly IFns534SubmissionDCManager dcManager;
		private readonly IFnsDocumentFilenameManager filenameManager;
		private readonly ISignatureReceiver signatureReceiver;
		private readonly IDocumentExporter documentExporter;

		private readonly IDocumentContentReceiver documentContentReceiver;
		private readonly IDocumentDatabaseSaver dbSaver;
		private readonly IFormatsDocumentGetter formatsDocumentGetter;
	}
}
