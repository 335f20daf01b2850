/*
 * Handles incoming acceptance-result packages for an existing FNS 534 report circulation.
 * ReceiveTransaction requires the package to hold a positive or a negative acceptance-result
 * document, and it stores one of them. For the stored document it creates a technological-document
 * printing task and sends a delivery notification. The positive branch also imports the package's
 * signatures onto the circulation's report.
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
	public class Fns534AcceptanceResultPackageReceiver : Fns534PackageReceiver
	{
		public Fns534AcceptanceResultPackageReceiver([NotNull] IDCManager dcManager, [NotNull] IFns534ReportManager fns534ReportManager, [NotNull] IFns534DocumentReceiver documentReceiver, [NotNull] IDeliveryNotificationSender<IFns534ReportDC> deliveryNotificationSender, [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager)
			: base(dcManager, fns534ReportManager, documentReceiver)
		{
			// Both collaborators are checked here, so a missing one fails at construction rather
			// than while a package is being received.
			this.deliveryNotificationSender = deliveryNotificationSender ?? throw new ArgumentNullException(nameof(deliveryNotificationSender));
			this.technologicalDocumentPrintingBackgroundTaskManager = technologicalDocumentPrintingBackgroundTaskManager ?? throw new ArgumentNullException(nameof(technologicalDocumentPrintingBackgroundTaskManager));
		}

		public override string[] TransactionNames
		{
			// Both transactions go through one method. Which branch runs is decided by the
			// documents present in the package, not by the transaction name.
			get { return new[] {"urn:transaction:report534-acceptance-result-negative", "urn:transaction:report534-acceptance-result-positive"}; }
		}

		protected override IFns534ReportDC ReceiveTransaction(ExternPackage package, PackageInfo packageInfo, IFns534ReportDC dc, IAccount account)
		{
			if(dc == null)
				throw FormatDCNotFoundError(packageInfo);
			// These lookups only test whether each document is present. The content is read again
			// by URN inside ReceiveDocumentIfExists.
			var acceptanceResultPositiveDocument = package.FindPackageDocument("urn:document:report534-acceptance-result-positive");
			var acceptanceResultNegativeDocument = package.FindPackageDocument("urn:document:report534-acceptance-result-negative");

			// A package with neither document is rejected with an ArgumentException whose message
			// says one of the two must be present.
			if(acceptanceResultPositiveDocument == null && acceptanceResultNegativeDocument == null)
			{
				throw new ArgumentException(
					"В пакете acceptanceResult должен присутствовать либо документ acceptanceResultPositive, либо acceptanceResultNegative.");
			}

			Document insertedDocument;

			// When both documents are present, the positive one wins and the negative one is never
			// stored.
			if(acceptanceResultPositiveDocument != null)
			{
				insertedDocument = documentReceiver.ReceiveDocumentIfExists(dc, package, "urn:document:report534-acceptance-result-positive", (documentContent, contentType) => new AcceptanceResultPositiveDocument(dc, documentContent, packageInfo.PackageDateTime), account.Certificate);
				// Signatures are imported against the report whatever ReceiveDocumentIfExists
				// returned. The negative branch imports none.
				documentReceiver.ImportSignatures(package, dc.GetReport());
			}
			else
			{
				insertedDocument = documentReceiver.ReceiveDocumentIfExists(dc, package, "urn:document:report534-acceptance-result-negative", (documentContent, contentType) => new AcceptanceResultNegativeDocument(dc, documentContent, packageInfo.PackageDateTime), account.Certificate);
			}
			// The printing task is created first, then the notification is sent. Both are skipped
			// when nothing was stored.
			if(insertedDocument != null)
			{
				technologicalDocumentPrintingBackgroundTaskManager.CreateFor(insertedDocument);
				deliveryNotificationSender.SendFnsNotification(package, packageInfo.PackageId, insertedDocument, account.Certificate, (document, transactionId, manager) => new SendAcceptanceResultDeliveryNotificationJob(document, transactionId, manager));
			}

			return dc;
		}

		readonly IDeliveryNotificationSender<IFns534ReportDC> deliveryNotificationSender;
		readonly ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager;
	}
}
