/*
 * Abstract base for ION 534 package receivers. It keeps the ION manager for subclasses and
 * resolves circulation ids through it. Subclasses supply the transaction names and the
 * per-transaction receiving logic.
 */
using System;

using JetBrains.Annotations;

using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Ion534
{
    [Obsolete("Старый ресивер. Новые живут тут: TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Ion")]
    public abstract class FnsIon534PackageReceiver : Fns534PackageReceiverBase<IFnsIonDC>
    {
        protected FnsIon534PackageReceiver([NotNull] TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.IDCManager dcManager, [NotNull] IFnsIonManager fnsIonManager, [NotNull] IFns534DocumentReceiver documentReceiver)
            : base(dcManager, documentReceiver)
        {
            // The manager is stored without a null check.
            FnsIonManager = fnsIonManager;
        }

        /// <summary>
        /// Set only in the constructor. Subclasses use it to find and create circulations.
        /// </summary>
        public IFnsIonManager FnsIonManager { get; private set; }

        protected override IFnsIonDC FindDC(Guid dcId)
        {
            // Lookup is delegated to the ION manager.
            return FnsIonManager.Find(dcId);
        }
    }
}
