using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Docflows;
using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Transactions
{
    public interface ITransactionsClient
    {
        /// <summary>
        /// PATCH {docflow}/transactions/{transactionId}: sets the fields given (e.g. the decrypted content of documents, by document id).
        /// </summary>
        void PatchTransaction([NotNull] DocflowKey docflowKey, [NotNull] TransactionDTO transaction);
    }
}
