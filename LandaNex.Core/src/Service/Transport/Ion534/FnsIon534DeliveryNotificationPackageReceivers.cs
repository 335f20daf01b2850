/*
 * Declares three concrete ION 534 delivery-notification receivers. Each pairs one transaction name
 * with one parent document type passed to the shared base. The receiving logic, document type and
 * docflow lookup all come from that base. Adding a further receipt kind means adding another such
 * pair.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Ion534
{
    /// <summary>
    /// Handles receipts for the request: its transaction name is paired with FnsIonRequestDocument
    /// as the parent document type.
    /// </summary>
    public class FnsIon534RequestDeliveryNotificationPackageReceiver : FnsIon534DeliveryNotificationPackageReceiver
    {
        public FnsIon534RequestDeliveryNotificationPackageReceiver([NotNull] IDCManager dcManager,
                                                                   [NotNull] IFnsIonManager fnsIonManager,
                                                                   [NotNull] IFns534DocumentReceiver documentReceiver,
                                                                   [NotNull] IFns534DCDocumentProvider documentProvider)
            : base(dcManager, fnsIonManager, documentReceiver, documentProvider, typeof(FnsIonRequestDocument))
        {
        }

        public override string[] TransactionNames
        {
            // A new array is built on each read, so no caller can change the routing name.
            get { return new[] {"urn:transaction:ion534-receipt-request-cu"}; }
        }
    }

    /// <summary>
    /// Handles receipts for the date confirmation. It passes DateConfirmationDocument as the parent
    /// type, which is the same document type the 534 report date confirmation stores.
    /// </summary>
    public class FnsIon534RequestDateConfirmationDeliveryNotificationPackageReceiver : FnsIon534DeliveryNotificationPackageReceiver
    {
        public FnsIon534RequestDateConfirmationDeliveryNotificationPackageReceiver([NotNull] IDCManager dcManager,
                                                                                   [NotNull] IFnsIonManager fnsIonManager,
                                                                                   [NotNull] IFns534DocumentReceiver documentReceiver,
                                                                                   [NotNull] IFns534DCDocumentProvider documentProvider)
            : base(dcManager, fnsIonManager, documentReceiver, documentProvider, typeof(DateConfirmationDocument))
        {
        }

        public override string[] TransactionNames
        {
            // The date-confirmation receipt uses its own transaction name, which keeps it apart
            // from the request and response receipts.
            get { return new[] {"urn:transaction:ion534-receipt-date-confirmation-abonent"}; }
        }
    }

    /// <summary>
    /// Handles receipts for the response: its transaction name is paired with
    /// FnsIonResponseDocument as the parent document type.
    /// </summary>
    public class FnsIon534ResponseDeliveryNotificationPackageReceiver : FnsIon534DeliveryNotificationPackageReceiver
    {
        public FnsIon534ResponseDeliveryNotificationPackageReceiver([NotNull] IDCManager dcManager,
                                                                    [NotNull] IFnsIonManager fnsIonManager,
                                                                    [NotNull] IFns534DocumentReceiver documentReceiver,
                                                                    [NotNull] IFns534DCDocumentProvider documentProvider)
            : base(dcManager, fnsIonManager, documentReceiver, documentProvider, typeof(FnsIonResponseDocument))
        {
        }

        public override string[] TransactionNames
        {
            // The name matches the response receipt transaction, as distinct from the response
            // transaction handled by FnsIon534ResponsePackageReceiver.
            get { return new[] {"urn:transaction:ion534-receipt-response-abonent"}; }
        }
    }
}
