/*
 * Sends a PATCH for one transaction of a docflow through the shared client proxy. The route comes
 * from the docflow key's own segments, followed by "transactions" and the transaction's Id, and
 * the whole transaction object is the request body.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.ServiceDescriptions;
using Kontur.LandaNex.Api.Client.V1.Docflows;
using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Transactions
{
    /// <summary>
    /// Changes to the transactions of a docflow.
    /// </summary>
    public class TransactionsClient : ApiClientBase, ITransactionsClient
    {
        public TransactionsClient([NotNull] string versionRelation, [NotNull] IServiceDescriptionUriGetter uriGetter, [NotNull] IApiClientProxy clientProxy)
            : base(versionRelation, uriGetter, clientProxy)
        {
        }

        public void PatchTransaction([NotNull] DocflowKey docflowKey, [NotNull] TransactionDTO transaction)
        {
            if(docflowKey == null)
                throw new ArgumentNullException(nameof(docflowKey));
            if(transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            // The transaction Id in the route is read from the body object itself, so Id must be
            // set before this call.
            ClientProxy.Patch(Route(docflowKey.ToRouteSegments("transactions", transaction.Id)), transaction);
        }
    }
}
