/*
 * Handles the receipt transaction for the delivery of acceptance-result documents in ION 534. It
 * adds nothing of its own apart from configuring the inherited delivery-notification receiver. It
 * passes the base the two acceptance-result document types and answers one transaction name.
 */
using JetBrains.Annotations;

using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Ion534
{
    public class FnsIon534AcceptanceResultDeliveryNotificationPackageReceiver : FnsIon534DeliveryNotificationPackageReceiver
    {
        /// <summary>
        /// The positive and the negative acceptance-result types are both listed, so this one
        /// receiver is set up for either outcome.
        /// </summary>
        public FnsIon534AcceptanceResultDeliveryNotificationPackageReceiver([NotNull] IDCManager dcManager, [NotNull] IFnsIonManager fnsIonManager, [NotNull] IFns534DocumentReceiver documentReceiver, [NotNull] IFns534DCDocumentProvider documentProvider)
            : base(dcManager, fnsIonManager, documentReceiver, documentProvider, new[]
                {
                    typeof(AcceptanceResultPositiveDocument),
                    typeof(AcceptanceResultNegativeDocument),
                })
        {
        }

        /// <summary>
        /// Returns a new array on each access, holding a single transaction name.
        /// </summary>
        public override string[] TransactionNames => new[] {"urn:transaction:ion534-receipt-acceptance-result-abonent"};
    }
}
