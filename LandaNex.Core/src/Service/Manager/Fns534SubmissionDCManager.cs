/*
 * Creates and maintains FNS 534 submission document circulations, each holding one submission
 * document plus any attachments. Creation runs in this order: validate the incoming document, save
 * an empty circulation, add the submission and its content hash, add the attachments, pick an
 * organization account by INN/KPP, then parse the stored submission to set its filename,
 * inspections and meta entries. Each step saves through the shared NHibernate service. Later steps
 * read state that earlier ones wrote, such as the stored submission and the account.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
	public class Fns534SubmissionDCManager :
		FnsManagerBase<IFns534SubmissionDC>,
		IFns534SubmissionDCManager
	{
		public Fns534SubmissionDCManager(
			[NotNull] INHibernateService hibernateService,
			[NotNull] ISubjectManager subjectManager,
			[NotNull] IAccountManager accountManager,
			[NotNull] IDocumentContentHashManager documentContentHashManager,
			[NotNull] IFnsDocumentFilenameManager fnsDocumentFilenameManager,
			[NotNull] IDocumentContentManager documentContentManager,
			[NotNull] IDCOrganizationAssigningLogger logger,
			[NotNull] IFormatsDocumentGetter formatsDocumentGetter,
			[NotNull] IFnsReportMriCodeExistanceChecker mriCodeExistanceChecker,
			[NotNull] ISubmissionAttachmentTypeDetector submissionAttachmentTypeDetector,
			[NotNull] IFns534SubmissionAttachmentsFileNameChecker attachmentsFileNameChecker,
			[NotNull] IForbiddenSubmissionFormsChecker forbiddenSubmissionFormsChecker,
			[NotNull] IFormatsFnsDocumentSendingPossibilityChecker sendingPossibilityChecker,
			[NotNull] IFns534SubmissionDCMetaAssigner dcMetaAssigner)
			: base(hibernateService, subjectManager, accountManager, documentContentHashManager, fnsDocumentFilenameManager, documentContentManager, logger)
		{
			// The base constructor has already received these arguments by the time these checks
			// run.
			if (hibernateService == null)
				throw new ArgumentNullException(nameof(hibernateService));
			if (subjectManager == null)
				throw new ArgumentNullException(nameof(subjectManager));
			if (accountManager == null)
				throw new ArgumentNullException(nameof(accountManager));
			if (documentContentHashManager == null)
				throw new ArgumentNullException(nameof(documentContentHashManager));
			if (fnsDocumentFilenameManager == null)
				throw new ArgumentNullException(nameof(fnsDocumentFilenameManager));
			if (documentContentManager == null)
				throw new ArgumentNullException(nameof(documentContentManager));
			if (logger == null)
				throw new ArgumentNullException(nameof(logger));
			this.formatsDocumentGetter = formatsDocumentGetter ?? throw new ArgumentNullException(nameof(formatsDocumentGetter));
			this.mriCodeExistanceChecker = mriCodeExistanceChecker ?? throw new ArgumentNullException(nameof(mriCodeExistanceChecker));
			attachmentTypeDetector = submissionAttachmentTypeDetector ?? throw new ArgumentNullException(nameof(submissionAttachmentTypeDetector));
			this.attachmentsFileNameChecker = attachmentsFileNameChecker ?? throw new ArgumentNullException(nameof(attachmentsFileNameChecker));
			this.forbiddenSubmissionFormsChecker = forbiddenSubmissionFormsChecker ?? throw new ArgumentNullException(nameof(forbiddenSubmissionFormsChecker));
			this.sendingPossibilityChecker = sendingPossibilityChecker ?? throw new ArgumentNullException(nameof(sendingPossibilityChecker));
			this.dcMetaAssigner = dcMetaAssigner ?? throw new ArgumentNullException(nameof(dcMetaAssigner));
		}

		/// <summary>
		/// Casting to IFns534SubmissionDC means any other circulation type throws
		/// InvalidCastException. The IFNS code is taken from the stored submission document.
		/// </summary>
		public override void AssignInspectionsFromConfirmation(IFnsDC dc, string inspectionCode)
		{
			var ifnsCode = ((IFns534SubmissionDC)dc).GetSubmission().IfnsCode;
			AssignInspectionsFromConfirmationInternal(dc, ifnsCode, inspectionCode);
		}

		/// <summary>
		/// UpdateDCStatus runs while dc.Status still holds the old value, and the new status is
		/// assigned and persisted only afterwards.
		/// </summary>
		public void ChangeStatus(IFns534SubmissionDC dc, Fns534SubmissionDCStatus status)
		{
			if (dc == null)
				throw new ArgumentNullException(nameof(dc));
			UpdateDCStatus(dc, (int)status);
			dc.Status = status;
			hibernateService.SaveOrUpdate(dc);
		}

		public override IFns534SubmissionDC SaveEmptyDC(Guid id, DateTime dateTime)
		{
			var dc = new Fns534SubmissionDC(id, dateTime);
			hibernateService.Save(dc);
			return dc;
		}

		/// <summary>
		/// This is the full creation pipeline, and the order matters. If any check throws, it does
		/// so before the empty circulation is saved. The submission must be stored before
		/// GetInnKpp, GetSubmission and the filename step can read it. The account lookup and
		/// AssignOrganization come before AssignInspections, which reads dc.Account.
		/// </summary>
		protected override IFns534SubmissionDC CreateNewInternal(Guid id, FnsDCCreationParams fnsDCCreationParams, DateTime creationTime)
		{
			var submissionDCCreationParams = (Fns534SubmissionDCCreationParams)fnsDCCreationParams;
			PerformChecksBeforeCreation(submissionDCCreationParams);
			var dc = CreateEmptyDC(id, creationTime);
			AddSubmission(submissionDCCreationParams, creationTime, dc);
			AddAttachments(submissionDCCreationParams, creationTime, dc);
			// The account selector is keyed by the INN/KPP that the circulation reports once its
			// submission has been added.
			var accountSelectorParams = new FnsAccountSelectorParams(dc.GetInnKpp());
			AssignOrganization(dc, FindSuitableAccountInternal(accountSelectorParams));
			// The stored submission is parsed here with the second argument set to true, unlike
			// the pre-creation parse. This parsed document then drives the filename, inspection
			// and meta steps.
			var submissionParsedDocument = (LandaNexFnsDocument)formatsDocumentGetter.Get(dc.GetSubmission(), true);
			AssignFilenameToSubmission(dc, submissionParsedDocument);
			AssignInspections(dc, submissionParsedDocument);
			dcMetaAssigner.AssignToDCFromDocument(dc, submissionParsedDocument);
			hibernateService.SaveOrUpdate(dc);
			return dc;
		}

		/// <summary>
		/// Passes null as the selector's third argument, and the source honours the active-only
		/// flag.
		/// </summary>
		protected override FnsAccountSelector CreateAccountSelector(IAccountManager manager, bool selectActiveAccountsOnly)
		{
			return new FnsAccountSelector(new AccountSelectorSource(manager, selectActiveAccountsOnly), manager, null);
		}

		/// <summary>
		/// Validates the raw creation document before anything is persisted. It checks the form's
		/// KND against the forbidden-forms checker, then sending permission by Gfv, then the parsed
		/// filename, and finally the attachment file names. The first failing check stops creation.
		/// </summary>
		private void PerformChecksBeforeCreation(Fns534SubmissionDCCreationParams creationParams)
		{
			var document = (LandaNexFnsDocument)formatsDocumentGetter.Get(creationParams.Document);
			forbiddenSubmissionFormsChecker.Check(document.Knd);
			sendingPossibilityChecker.Check(document);
			FnsDocumentFilenameManager.ValidateFilenames(document.AdditionalProperties.Filename, null);
			attachmentsFileNameChecker.Check(creationParams.Attachments);
		}

		private Fns534SubmissionDC CreateEmptyDC(Guid id, DateTime creationTime)
		{
			var emptyDC = new Fns534SubmissionDC(id, creationTime);
			hibernateService.Save(emptyDC);
			return emptyDC;
		}

		/// <summary>
		/// AddDocument receives a factory that builds the submission document from the stored
		/// content. The hash is saved only after the document exists, which is why the circulation
		/// is saved again afterwards.
		/// </summary>
		private void AddSubmission(Fns534SubmissionDCCreationParams fnsDCCreationParams, DateTime creationTime, IFns534SubmissionDC dc)
		{
			AddDocument(
				fnsDCCreationParams.Document,
				content => new Fns534SubmissionDocument(dc, content, fnsDCCreationParams.Document, creationTime, formatsDocumentGetter));
			DocumentContentHashManager.SaveHash(dc.GetSubmission());
			hibernateService.SaveOrUpdate(dc);
		}

		/// <summary>
		/// Each attachment is classified separately. The detector returns the attachment type and,
		/// through its out parameter, a form name, and both are stored on the attachment document.
		/// An empty Attachments collection adds nothing.
		/// </summary>
		private void AddAttachments(Fns534SubmissionDCCreationParams creationParams, DateTime creationTime, Fns534SubmissionDC dc)
		{
			foreach (var attachment in creationParams.Attachments)
			{
				Fns534SubmissionAttachmentType attachmentType = attachmentTypeDetector.Detect(attachment, attachment.FileName, out string formName);
				AddDocument(
					attachment,
					content => new Fns534SubmissionAttachmentDocument(dc, content, attachment.FileName, creationTime, attachmentType, formName));
			}
		}

		/// <summary>
		/// The MRI code check runs before the filename is written, so a document that fails it
		/// leaves the stored filename unchanged.
		/// </summary>
		private void AssignFilenameToSubmission(IFns534SubmissionDC dc, LandaNexFnsDocument submissionWithMriCode)
		{
			IFns534SubmissionDocument submissionDocument = dc.GetSubmission();
			mriCodeExistanceChecker.Check(submissionWithMriCode);
			submissionDocument.SetFileName(submissionWithMriCode.AdditionalProperties.Filename);
			hibernateService.SaveOrUpdate(submissionDocument);
		}

		/// <summary>
		/// Combines the IFNS code from the stored submission with the MRI code from the parsed
		/// document and the circulation's current account.
		/// </summary>
		private void AssignInspections(IFns534SubmissionDC dc, LandaNexFnsDocument submissionWithMriCode)
		{
			IFns534SubmissionDocument submissionDocument = dc.GetSubmission();
			AssignInspectionsInternal(dc, submissionDocument.IfnsCode, submissionWithMriCode.MriCode, dc.Account);
		}

		private readonly IFormatsDocumentGetter formatsDocumentGetter;
		private readonly IFnsReportMriCodeExistanceChecker mriCodeExistanceChecker;
		private readonly ISubmissionAttachmentTypeDetector attachmentTypeDetector;
		private readonly IFns534SubmissionAttachmentsFileNameChecker attachmentsFileNameChecker;
		private readonly IForbiddenSubmissionFormsChecker forbiddenSubmissionFormsChecker;
		private readonly IFormatsFnsDocumentSendingPossibilityChecker sendingPossibilityChecker;
		private readonly IFns534SubmissionDCMetaAssigner dcMetaAssigner;
	}
}
