/*
 * Base for delivery-notification receivers of ION 534 docflows. It fixes the receipt document type
 * and finds docflows through the ION manager. The parent document types each subclass supplies go
 * to the shared 534 base receiver unchanged.
 */
using System;
using JetBrains.Annotations;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Ion534
{
    public abstract class FnsIon534DeliveryNotificationPackageReceiver : Fns534BaseDeliveryNotificationPackageReceiver<IFnsIonDC>
    {
        /// <summary>
        /// A subclass names the parent document types its receipt belongs to through the params
        /// array. The ION manager is checked for null here, and the other dependencies go straight
        /// to the base.
        /// </summary>
        protected FnsIon534DeliveryNotificationPackageReceiver([NotNull] IDCManager dcManager,
                                                               [NotNull] IFnsIonManager fnsIonManager,
                                                               [NotNull] IFns534DocumentReceiver documentReceiver,
                                                               [NotNull] IFns534DCDocumentProvider documentProvider,
                                                               params Type[] parentDocumentTypes)
            : base(dcManager, documentReceiver, documentProvider, parentDocumentTypes)
        {
            this.fnsIonManager = fnsIonManager ?? throw new ArgumentNullException(nameof(fnsIonManager));
        }

        protected override IFnsIonDC ReceiveTransaction(ExternPackage package, PackageInfo packageInfo, IFnsIonDC dc, IAccount account)
        {
            // Every subclass receives the same receipt document type; the subclasses differ only
            // in transaction name and parent document types.
            return ReceiveTransaction(package, packageInfo, dc, "urn:document:ion534-receipt", account);
        }

        /// <summary>
        /// Docflow lookup goes through the ION manager, so only ION docflows can be matched by id.
        /// </summary>
        protected override IFnsIonDC FindDC(Guid dcId)
        {
            return fnsIonManager.Find(dcId);
        }

        private readonly IFnsIonManager fnsIonManager;
    }
}
