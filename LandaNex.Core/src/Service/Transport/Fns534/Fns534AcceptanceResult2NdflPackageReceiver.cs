/*
 * Handles incoming 2-NDFL acceptance-result transactions for an existing FNS 534 report
 * circulation. It stores up to two documents from the package, a protocol and a registry, and
 * dates each one with the package date. A delivery notification is sent for the protocol only. The
 * circulation itself is resolved by id through the FindDC method inherited from
 * Fns534PackageReceiver.
 */
using System.Transactions;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534
{
	public class Fns534AcceptanceResult2NdflPackageReceiver : Fns534PackageReceiver
	{
		public Fns534AcceptanceResult2NdflPackageReceiver([NotNull] IDCManager dcManager, [NotNull] IFns534ReportManager fns534ReportManager, [NotNull] IFns534DocumentReceiver documentReceiver, IDeliveryNotificationSender<IFns534ReportDC> deliveryNotificationSender)
			: base(dcManager, fns534ReportManager, documentReceiver)
		{
			// Used only after the protocol document has been stored.
			this.deliveryNotificationSender = deliveryNotificationSender;
		}

		public override string[] TransactionNames
		{
			// This is the single transaction URN this receiver declares it handles.
			get { return new[] {"urn:transaction:report534-acceptance-result-2ndfl"}; }
		}

		protected override IFns534ReportDC ReceiveTransaction(ExternPackage package, PackageInfo packageInfo, IFns534ReportDC dc, IAccount account)
		{
			// The circulation must already exist. When it is null, the error built from
			// packageInfo is thrown and nothing is stored.
			if(dc == null)
				throw FormatDCNotFoundError(packageInfo);
			// The factory builds the protocol from the package content and
			// packageInfo.PackageDateTime. Its contentType argument is not used.
			var protocol =
				documentReceiver.ReceiveDocumentIfExists(dc, package, "urn:document:report534-acceptance-result-2ndfl-protocol", (documentContent, contentType) => new AcceptanceResult2NdflProtocolDocument(dc, documentContent, packageInfo.PackageDateTime), account.Certificate);
			// A null result means no protocol was stored, and then no delivery notification is
			// sent.
			if(protocol != null)
			{
				deliveryNotificationSender.SendFnsNotification(package, packageInfo.PackageId, protocol, account.Certificate, (document, transactionId, manager) => new SendAcceptanceResult2NdflDeliveryNotificationJob(document, transactionId, manager));
			}

			// The registry is stored the same way, but its result is discarded. So it triggers no
			// notification and no printing task.
			documentReceiver.ReceiveDocumentIfExists(dc, package, "urn:document:report534-acceptance-result-2ndfl-registry", (documentContent, contentType) => new AcceptanceResult2NdflRegistryDocument(dc, documentContent, packageInfo.PackageDateTime), account.Certificate);

			// The incoming circulation is returned unchanged.
			return dc;
		}

		readonly IDeliveryNotificationSender<IFns534ReportDC> deliveryNotificationSender;
	}
}
