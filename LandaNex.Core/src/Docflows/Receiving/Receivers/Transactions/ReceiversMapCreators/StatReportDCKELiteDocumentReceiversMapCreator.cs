/*
 * Builds the table that maps each Stat document type name to the receiver that handles it. Twelve
 * dependencies are checked once in the constructor and kept in readonly fields. CreateMap then
 * assembles a fresh dictionary of receivers from those fields. The report receiver is built from
 * the content receiver, database saver and parser directly. Every other receiver is wrapped around
 * a document receiver obtained from the provider for detached signatures. Each of the six protocol
 * receivers also gets its own delivery-notification job appender, built by a helper that asks the
 * provider again.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Stat;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Stat.Misc;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Stat.ProtocolReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.ReceiversMapCreators
{
	public class StatReportDCKELiteDocumentReceiversMapCreator : IKELiteDocumentReceiversMapCreator
	{
		/// <summary>
		/// The NotNull attributes only inform analysis tools and do not block null at run time. The
		/// throw expressions below are what reject a missing dependency, and they fail at
		/// construction rather than inside CreateMap.
		/// </summary>
		public
			StatReportDCKELiteDocumentReceiversMapCreator([NotNull] IDocumentReceiverProvider documentReceiverProvider, [NotNull] IDocumentContentReceiver documentContentReceiver, [NotNull] IDocumentDatabaseSaver dbSaver, [NotNull] IJobManager jobManager, [NotNull] IJobQueueEditor jobQueueEditor, [NotNull] IStatReportDCManager statReportDcManager, [NotNull] ISignatureReceiver signatureReceiver, [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager, [NotNull] ITolerantStatReportDocumentParser statReportDocumentParser, [NotNull] IStatReportDCParentDocumentWithoutNotificationProvider statReportDcParentDocumentWithoutNotificationProvider, [NotNull] IStatReportDCDocumentProvider statReportDcDocumentProvider, [NotNull] IStatReportDCDateConfirmationParser statReportDcDateConfirmationParser)
		{
			this.documentReceiverProvider = documentReceiverProvider ?? throw new ArgumentNullException(nameof(documentReceiverProvider));
			this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
			this.dbSaver = dbSaver ?? throw new ArgumentNullException(nameof(dbSaver));
			this.jobManager = jobManager ?? throw new ArgumentNullException(nameof(jobManager));
			this.jobQueueEditor = jobQueueEditor ?? throw new ArgumentNullException(nameof(jobQueueEditor));
			this.statReportDcManager = statReportDcManager ?? throw new ArgumentNullException(nameof(statReportDcManager));
			this.signatureReceiver = signatureReceiver ?? throw new ArgumentNullException(nameof(signatureReceiver));
			this.techDocPrintingBackgroundTaskManager = techDocPrintingBackgroundTaskManager ?? throw new ArgumentNullException(nameof(techDocPrintingBackgroundTaskManager));
			this.statReportDocumentParser = statReportDocumentParser ?? throw new ArgumentNullException(nameof(statReportDocumentParser));
			this.statReportDcParentDocumentWithoutNotificationProvider = statReportDcParentDocumentWithoutNotificationProvider ?? throw new ArgumentNullException(nameof(statReportDcParentDocumentWithoutNotificationProvider));
			this.statReportDcDocumentProvider = statReportDcDocumentProvider ?? throw new ArgumentNullException(nameof(statReportDcDocumentProvider));
			this.statReportDcDateConfirmationParser = statReportDcDateConfirmationParser ?? throw new ArgumentNullException(nameof(statReportDcDateConfirmationParser));
		}

		/// <summary>
		/// Returns a new dictionary with new receivers on each call, so two maps never share
		/// receiver objects. The indexer-style initializer assigns through the setter, so a
		/// repeated key would silently replace the earlier receiver instead of throwing.
		/// </summary>
		public IDictionary<string, IKELiteDocumentReceiver> CreateMap()
		{
			return
				new Dictionary<string, IKELiteDocumentReceiver>
				{
					[DocumentType.Stat.Report] = new StatReportDocumentReceiver(documentContentReceiver, dbSaver, statReportDocumentParser, statReportDcManager, signatureReceiver),
					[DocumentType.Stat.DateConfirmation] = new StatReportDateConfirmationDocumentReceiver(GetDocumentReceiver(), statReportDcManager, techDocPrintingBackgroundTaskManager, statReportDcDateConfirmationParser),
					[DocumentType.Stat.Receipt] = new StatReportDeliveryNotificationDocumentReceiver(GetDocumentReceiver(), statReportDcParentDocumentWithoutNotificationProvider, techDocPrintingBackgroundTaskManager),
					[DocumentType.Stat.ProtocolPositive] = new StatReportProtocolV1PositiveDocumentReceiver(GetDocumentReceiver(), CreateStatReportSendDeliveryNotificationJobAppender(), techDocPrintingBackgroundTaskManager),
					[DocumentType.Stat.ProtocolNegative] = new StatReportProtocolV1NegativeDocumentReceiver(GetDocumentReceiver(), CreateStatReportSendDeliveryNotificationJobAppender(), techDocPrintingBackgroundTaskManager),
					[DocumentType.Stat.ProtocolV2Positive] = new StatReportProtocolV2PositiveDocumentReceiver(GetDocumentReceiver(), CreateStatReportSendDeliveryNotificationJobAppender(), techDocPrintingBackgroundTaskManager),
					[DocumentType.Stat.ProtocolV2Negative] = new StatReportProtocolV2NegativeDocumentReceiver(GetDocumentReceiver(), CreateStatReportSendDeliveryNotificationJobAppender(), techDocPrintingBackgroundTaskManager),
					[DocumentType.Stat.ProtocolV2Precise] = new StatReportProtocolV2PreciseDocumentReceiver(GetDocumentReceiver(), CreateStatReportSendDeliveryNotificationJobAppender(), techDocPrintingBackgroundTaskManager),
					[DocumentType.Stat.ProtocolV2Reject] = new StatReportProtocolV2RejectDocumentReceiver(GetDocumentReceiver(), CreateStatReportSendDeliveryNotificationJobAppender(), techDocPrintingBackgroundTaskManager),
				};
		}

		/// <summary>
		/// Builds a new appender from a document receiver fetched through GetDocumentReceiver plus
		/// the job manager, queue editor and document provider. It is called once per protocol
		/// entry, six times in each CreateMap.
		/// </summary>
		private IStatReportDCSendDeliveryNotificationJobAppender CreateStatReportSendDeliveryNotificationJobAppender()
		{
			return new StatReportDCSendDeliveryNotificationJobAppender(GetDocumentReceiver(), jobManager, jobQueueEditor, statReportDcDocumentProvider);
		}

		/// <summary>
		/// Asks the provider on every call with no caching here. Whether repeated calls return the
		/// same receiver depends on the provider.
		/// </summary>
		private IDocumentReceiver GetDocumentReceiver()
		{
			return documentReceiverProvider.GetFor(DocumentReceiverType.DocumentWithDetachedSignaturesReceiver);
		}

		/// <summary>
		/// Assigned only in the constructor and read each time CreateMap or its helpers build
		/// receivers.
		/// </summary>
		private readonly IDocumentReceiverProvider documentReceiverProvider;
		private readonly IDocumentContentReceiver documentContentReceiver;
		private readonly IDocumentDatabaseSaver dbSaver;
		private readonly IJobManager jobManager;
		private readonly IJobQueueEditor jobQueueEditor;
		private readonly IStatReportDCManager statReportDcManager;
		private readonly ISignatureReceiver signatureReceiver;
		private readonly ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager;
		private readonly ITolerantStatReportDocumentParser statReportDocumentParser;
		private readonly IStatReportDCParentDocumentWithoutNotificationProvider statReportDcParentDocumentWithoutNotificationProvider;
		private readonly IStatReportDCDocumentProvider statReportDcDocumentProvider;
		private readonly IStatReportDCDateConfirmationParser statReportDcDateConfirmationParser;
	}
}
