/*
 * Picks, from the receivers supplied at construction, the one that handles a named external-API
 * transaction for the document-circulation type TDC. Each call scans the receivers in enumeration
 * order.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

    public class ReceiverFactory<TDC> : IReceiverFactory<TDC>
        where TDC : IDC
    {
        private readonly IEnumerable<IExternApiPackageReceiver<TDC>> receivers;

        public ReceiverFactory(IEnumerable<IExternApiPackageReceiver<TDC>> receivers)
        {
            this.receivers = receivers;
        }

        public IExternApiPackageReceiver<TDC> CreateReceiver(string transactionName)
        {
            // The first match wins, so if two receivers list the same name the earlier one is
            // used. Receivers whose TransactionNames is null are skipped instead of being queried.
            var result = receivers.FirstOrDefault(
                receiver => receiver.TransactionNames != null && receiver.TransactionNames.Contains(transactionName));
            // An unknown name throws an ArgumentException carrying TDC's type name and the
            // transaction name, so callers never get null back.
            if (result == null)
                throw new ArgumentException("Неизвестная транзакция ДО " + typeof(TDC).Name + ": " + transactionName, "transactionName");
            return result;
        }
    }
}
