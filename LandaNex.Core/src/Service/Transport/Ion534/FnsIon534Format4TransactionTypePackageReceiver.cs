/*
 * Answers the known format-4 ION 534 transaction types through the shared format-4 base receiver.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Ion534
{
    public class FnsIon534Format4TransactionTypePackageReceiver : Fns534Format4TransactionTypePackageReceiverBase<IFnsIonDC>
    {
        public FnsIon534Format4TransactionTypePackageReceiver([NotNull] IDCManager dcManager, [NotNull] IFns534DocumentReceiver documentReceiver) : base(dcManager, documentReceiver)
        {
        }

        public override string[] TransactionNames => FnsIon534Format4Constants.TransactionTypes.KnownTransactions;

        /// <summary>
        /// Returns null for every id, so this receiver never finds an existing circulation.
        /// </summary>
        protected override IFnsIonDC FindDC(Guid dcId)
        {
            return null;
        }
    }
}
