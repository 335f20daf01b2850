/*
 * Handles incoming processing-result packages for an existing FNS 534 report circulation.
 * ReceiveTransaction requires an ok or a precise processing-result document and stores it as a
 * positive or a negative processing result. For the stored document it creates a
 * technological-document printing task and sends a delivery notification. Unlike the
 * acceptance-result receiver, it imports no signatures.
 */
using System;
using System.Transactions;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534
{
	public class Fns534ProcessingResultPackageReceiver : Fns534PackageReceiver
	{
		public Fns534ProcessingResultPackageReceiver([NotNull] IDCManager dcManager, [NotNull] IFns534ReportManager fns534ReportManager, [NotNull] IFns534DocumentReceiver documentReceiver, [NotNull] IDeliveryNotificationSender<IFns534ReportDC> deliveryNotificationSender, [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager)
			: base(dcManager, fns534ReportManager, documentReceiver)
		{
			// Null collaborators fail at construction rather than on the first package.
			this.deliveryNotificationSender = deliveryNotificationSender ?? throw new ArgumentNullException(nameof(deliveryNotificationSender));
			this.technologicalDocumentPrintingBackgroundTaskManager = technologicalDocumentPrintingBackgroundTaskManager ?? throw new ArgumentNullException(nameof(technologicalDocumentPrintingBackgroundTaskManager));
		}

		public override string[] TransactionNames
		{
			// Both transactions go through one method, and the document present in the package
			// decides the branch.
			get { return new[] {"urn:transaction:report534-processing-result-ok", "urn:transaction:report534-processing-result-precise"}; }
		}

		protected override IFns534ReportDC ReceiveTransaction(ExternPackage package, PackageInfo packageInfo, IFns534ReportDC dc, IAccount account)
		{
			if(dc == null)
				throw FormatDCNotFoundError(packageInfo);
			// These lookups only test whether each document is present. The content is read again
			// by URN in ReceiveDocumentIfExists.
			var processingResultOk = package.FindPackageDocument("urn:document:report534-processing-result-ok");
			var processingResultPrecise = package.FindPackageDocument("urn:document:report534-processing-result-precise");

			// A package with neither document is malformed and is rejected with an
			// ArgumentException.
			if( processingResultOk == null && processingResultPrecise== null)
			{
				throw new ArgumentException("В пакете processingResult должен присутствовать либо документ processingResultOK, либо processingResultPrecise.");
			}

			Document insertedDocument;

			// The ok document takes precedence. If both are present, only the ok one is stored, as
			// ProcessingResultPositiveDocument, while a precise document maps to
			// ProcessingResultNegativeDocument.
			if(processingResultOk != null)
			{
				insertedDocument = documentReceiver.ReceiveDocumentIfExists(dc, package, "urn:document:report534-processing-result-ok", (documentContent, contentType) => new ProcessingResultPositiveDocument(dc, documentContent, packageInfo.PackageDateTime), account.Certificate);
			}
			else
			{
				insertedDocument = documentReceiver.ReceiveDocumentIfExists(dc, package, "urn:document:report534-processing-result-precise", (documentContent, contentType) => new ProcessingResultNegativeDocument(dc, documentContent, packageInfo.PackageDateTime), account.Certificate);
			}
			// When nothing was stored, neither the printing task nor the notification is created.
			// The notification job used here is the processing-result one.
			if(insertedDocument != null)
			{
				technologicalDocumentPrintingBackgroundTaskManager.CreateFor(insertedDocument);
				deliveryNotificationSender.SendFnsNotification(package, packageInfo.PackageId, insertedDocument, account.Certificate, (document, transactionId, manager) => new SendProcessingResultDeliveryNotificationJob(document, transactionId, manager));
			}

			// The incoming circulation is returned unchanged as the result.
			return dc;
		}

		readonly IDeliveryNotificationSender<IFns534ReportDC> deliveryNotificationSender;
		readonly ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager;
	}
}
