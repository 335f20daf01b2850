/*
 * Exchanges a transaction with the server using the given transport info. The result may be null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
    public interface ITransactionTransport
    {
        [CanBeNull]
        TransactionInfo Exchange(IServerAccount account, Subject self, TransactionInfo transactionInfo, TransportInfo transportInfo);
    }
}
