/*
 * Receives the subscriber's receipt transaction for processing results. Everything is inherited
 * from Fns534DeliveryNotificationPackageReceiver. This class names one transaction and passes the
 * positive and negative processing-result types as parent document types.
 */
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534
{
	public class Fns534ProcessingResultDeliveryNotificationPackageReceiver : Fns534DeliveryNotificationPackageReceiver
	{
		public Fns534ProcessingResultDeliveryNotificationPackageReceiver([NotNull] IDCManager dcManager, [NotNull] IFns534ReportManager fns534ReportManager, [NotNull] IFns534DocumentReceiver documentReceiver, [NotNull] IFns534DCDocumentProvider documentProvider)
			: base(dcManager, fns534ReportManager, documentReceiver, documentProvider, typeof(ProcessingResultPositiveDocument), typeof(ProcessingResultNegativeDocument))
		{
		}

		public override string[] TransactionNames
		{
			// These parent types are the same two document types that
			// Fns534ProcessingResultPackageReceiver creates when it stores a processing result.
			get { return new[] {"urn:transaction:report534-receipt-processing-result-abonent"}; }
		}
	}
}
