/*
 * Binds the shared format-4 transaction-type receiving logic to the known 534 transaction names,
 * with a docflow lookup that finds nothing.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534
{
    public class Fns534Format4TransactionTypePackageReceiver : Fns534Format4TransactionTypePackageReceiverBase<IFns534ReportDC>
    {
        public Fns534Format4TransactionTypePackageReceiver([NotNull] IDCManager dcManager,
                                                           [NotNull] IFns534DocumentReceiver documentReceiver)
            : base(dcManager, documentReceiver)
        {
        }

        public override string[] TransactionNames
        {
            // The names come from the shared constants list, so a transaction added there is
            // routed here with no change to this class.
            get { return Fns534Constants.TransactionTypes.KnownTransactions; }
        }

        /// <summary>
        /// Returns null for every id, so any lookup by id through this receiver yields no docflow.
        /// </summary>
        protected override IFns534ReportDC FindDC(Guid dcId)
        {
            return null;
        }
    }
}
