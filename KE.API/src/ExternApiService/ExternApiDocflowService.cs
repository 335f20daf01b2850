/*
 * Addresses one docflow kind under the docflows link and reads, resends and creates that kind's
 * transactions and docflows through the shared JSON invoker. The kind's address is fixed once in
 * the constructor, so every call builds on KindHref. The derived per-kind services inherit the
 * transaction calls and reuse PostDocflow to send new docflows.
 */
using System;

using KE.API.Tools.Http.Xml;
using KE.API.TransportObjects;

namespace KE.API.ExternApiService
{
    /// <summary>
    /// The transactions of one kind of docflow (routes in ExternApiService).
    /// </summary>
    public class ExternApiDocflowService : IExternApiDocflowService
    {
        internal ExternApiDocflowService(ExternApiJsonInvoker invoker, string docflowsHref, ExternDocFlowEnum docflowType)
        {
            Invoker = invoker;
            KindHref = ExternApiJsonInvoker.BuildUri(docflowsHref, docflowType.ToString()).AbsoluteUri;
        }

        public ExternTransaction GetDocflowTransaction(Link transactionLink)
        {
            if(transactionLink == null)
                throw new ArgumentNullException(nameof(transactionLink));
            // Follows the link's address exactly as given, with no AUO query added.
            return Invoker.Get<ExternTransaction>(new Uri(transactionLink.HRef));
        }

        public ExternTransaction GetDocflowTransaction(AUO auo, Guid docflowId, Guid transactionId)
        {
            // The three AUO Guids go into the query; for docflow d and transaction t the path is
            // KindHref/d/transactions/t.
            return Invoker.Get<ExternTransaction>(ExternApiJsonInvoker.BuildUri(KindHref, $"{docflowId}/transactions/{transactionId}", ExternApiJsonInvoker.AuoArgs(auo)));
        }

        public ExternTransaction SendTransaction(AUO auo, Guid docflowId, ExternTransaction transaction)
        {
            if(transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            // Posts the transaction itself as the body and reads back the transaction the service
            // returns.
            return Invoker.Post<ExternTransaction>(ExternApiJsonInvoker.BuildUri(KindHref, $"{docflowId}/transactions", ExternApiJsonInvoker.AuoArgs(auo)), transaction);
        }

        /// <summary>
        /// Sends a new docflow of this kind on behalf of the portal user.
        /// </summary>
        internal T PostDocflow<T>(Guid portalUserId, ExternSendDocflowRequest request)
        {
            // The path is the kind's address itself, and the portal user is the only query
            // argument, while the sender's AUO travels inside the request body.
            return Invoker.Post<T>(ExternApiJsonInvoker.BuildUri(KindHref, null, ExternApiJsonInvoker.Arg("portalUser", portalUserId)), request);
        }

        internal ExternApiJsonInvoker Invoker { get; }

        internal string KindHref { get; }
    }
}
