/*
 * Receives the subscriber's receipt transactions for acceptance results, in both the ordinary and
 * the 2-NDFL variants. All receipt handling is inherited from
 * Fns534DeliveryNotificationPackageReceiver. This class only passes three parent document types to
 * the base: positive and negative acceptance results and the 2-NDFL protocol.
 */
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534
{
	public class Fns534AcceptanceResultDeliveryNotificationPackageReceiver : Fns534DeliveryNotificationPackageReceiver
	{
		public Fns534AcceptanceResultDeliveryNotificationPackageReceiver([NotNull] IDCManager dcManager, [NotNull] IFns534ReportManager fns534ReportManager, [NotNull] IFns534DocumentReceiver documentReceiver, [NotNull] IFns534DCDocumentProvider documentProvider)
			: base(dcManager, fns534ReportManager, documentReceiver, documentProvider, typeof(AcceptanceResultPositiveDocument), typeof(AcceptanceResultNegativeDocument), typeof(AcceptanceResult2NdflProtocolDocument))
		{
		}

		public override string[] TransactionNames
		{
			// Two transaction names map to this one receiver, so both kinds of receipt share the
			// same set of parent document types.
			get { return new[] {"urn:transaction:report534-receipt-acceptance-result-abonent", "urn:transaction:report534-receipt-acceptance-result-2ndfl-abonent"}; }
		}
	}
}
