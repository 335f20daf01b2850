/*
 * Receives the subscriber's receipt transaction for a date confirmation in an FNS 534 report
 * circulation. All receipt handling is inherited from Fns534DeliveryNotificationPackageReceiver.
 * This class passes DateConfirmationDocument as the sole parent document type and declares one
 * transaction URN.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534
{
	public class Fns534ReportConfirmationDeliveryNotificationPackageReceiver : Fns534DeliveryNotificationPackageReceiver
	{
		public Fns534ReportConfirmationDeliveryNotificationPackageReceiver([NotNull] IDCManager dcManager, [NotNull] IFns534ReportManager fns534ReportManager, [NotNull] IFns534DocumentReceiver documentReceiver, [NotNull] IFns534DCDocumentProvider documentProvider)
			: base(dcManager, fns534ReportManager, documentReceiver, documentProvider, typeof(DateConfirmationDocument))
		{
		}

		public override string[] TransactionNames
		{
			get { return new[] {"urn:transaction:report534-receipt-date-confirmation-abonent"}; }
		}
	}
}
