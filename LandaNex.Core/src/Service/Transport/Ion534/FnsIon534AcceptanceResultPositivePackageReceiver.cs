/*
 * Receives positive acceptance results for ION 534. It binds the generic acceptance-result
 * receiver to AcceptanceResultPositiveDocument and to its document URN. It also supplies a factory
 * that builds the document from the circulation, the content and the package time.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Ion534
{
    public class FnsIon534AcceptanceResultPositivePackageReceiver : FnsIon534AcceptanceResultPackageReceiver<AcceptanceResultPositiveDocument>
    {
        /// <summary>
        /// The document URN and the factory must match the positive type, because the base looks up
        /// and creates documents by these values.
        /// </summary>
        public FnsIon534AcceptanceResultPositivePackageReceiver([NotNull] IDCManager dcManager, [NotNull] IFnsIonManager fnsIonManager, [NotNull] IFns534DocumentReceiver documentReceiver, IDeliveryNotificationSender<IFnsIonDC> deliveryNotificationSender)
            : base(dcManager, fnsIonManager, documentReceiver, deliveryNotificationSender, "urn:document:ion534-acceptance-result-positive", (dc, documentContent, packageDateTime) => new AcceptanceResultPositiveDocument(dc, documentContent, packageDateTime))
        {
        }

        public override string[] TransactionNames => new[] {"urn:transaction:ion534-acceptance-result-positive"};
    }
}
