/*
 * Receives the date confirmation for an FNS 534 submission and applies what it reports to the
 * submission DC. The shared IDocumentReceiver first stores a DateConfirmationDocument. The stored
 * document's content parser is then read for a send time and an inspection code, and each is
 * written to the DC through the DC manager only when present. Finally a job that sends a delivery
 * notification for the confirmation is appended and a technological document printing task is
 * created, both referring to the saved document.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Sending;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Submission
{
	public class Fns534SubmissionDateConfirmationDocumentReceiver : IKELiteDocumentReceiver
	{
		public Fns534SubmissionDateConfirmationDocumentReceiver([NotNull] IFns534SubmissionDCManager dcManager, 
			[NotNull] IDocumentReceiver documentReceiver,
			[NotNull] IFns534SendDeliveryNotificationJobAppender deliveryNotificationJobAppender,
			[NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager)
		{
			this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
			this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
			this.deliveryNotificationJobAppender = deliveryNotificationJobAppender ?? throw new ArgumentNullException(nameof(deliveryNotificationJobAppender));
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

			// The DC must be an FNS 534 submission, or ArgumentException is raised with its type
			// and id before anything is stored.
			var ionDc = dc as IFns534SubmissionDC ?? throw new ArgumentException($@"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является представлением ФНС 534", nameof(dc));

			// The factory is given the original dc, which refers to the same object as ionDc. The
			// trailing true is passed to the shared receiver unchanged.
			var document = documentReceiver.Receive(account, ionDc, landaNexDocument, (documentContent, contentType) => new DateConfirmationDocument(dc, documentContent, transaction.CreationDate), true);
			// Parsing uses the document returned by the receiver, so it happens only after the
			// save has succeeded.
			var parser = document.GetContentParser();

			UpdateSendTime(ionDc, parser);
			AssignInspections(ionDc, parser);

			// The appender supplies the transaction id and job manager to the factory, which
			// builds a SendFns534SubmissionDateConfirmationDeliveryNotificationJob for the saved
			// confirmation.
			deliveryNotificationJobAppender.AppendJob(account, ionDc, transaction,
				document,
				(IDocument doc, Guid transactionId, IJobManager manager) => new SendFns534SubmissionDateConfirmationDeliveryNotificationJob(doc, transactionId, manager)
			);
			// The print task is created after the DC updates and the job append, as the final step
			// before returning.
			techDocPrintingBackgroundTaskManager.CreateFor(document);
			return document;
		}

		public string DocumentType => Docflows.Models.Types.DocumentType.Fns534Submission.DateConfirmation;

		/// <summary>
		/// When the parser finds no send time, the DC's stored send time is left untouched.
		/// Otherwise the parsed value is written through the DC manager.
		/// </summary>
		private void UpdateSendTime(IDC dc, IReportDateConfirmationContentParser confirmationContentParser)
		{
			var sendTime = confirmationContentParser.GetSendTime();
			if (sendTime != null)
				dcManager.UpdateSendTime(dc, sendTime.Value);
		}

		/// <summary>
		/// Follows the same pattern for the inspection code. When the confirmation carries none, no
		/// inspections are assigned.
		/// </summary>
		private void AssignInspections([NotNull] IFns534SubmissionDC dc, [NotNull] IReportDateConfirmationContentParser confirmationContentParser)
		{
			var inspectionCode = confirmationContentParser.GetInspectionCode();
			if (inspectionCode != null)
				dcManager.AssignInspectionsFromConfirmation(dc, inspectionCode);
		}

		private readonly IFns534SubmissionDCManager dcManager;
		private readonly IDocumentReceiver documentReceiver;
		private readonly IFns534SendDeliveryNotificationJobAppender deliveryNotificationJobAppender;
		private readonly ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager;
	}
}
