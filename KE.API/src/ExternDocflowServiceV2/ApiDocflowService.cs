/*
 * Works with one docflow kind in the v2 API. Its constructor fixes the address root/kind/docflows.
 * It can send a new docflow, send a transaction into an existing docflow, and fetch a transaction
 * by its ids or by a link. For sends, the AUO goes in the JSON body; for fetches by id, it goes in
 * the query. Every call goes through the shared JSON invoker.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using KE.API.ExternApiService;
using KE.API.ExternDocflowServiceV2.DocflowDescriptions;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using KE.API.Tools.Http.Xml;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

namespace KE.API.ExternDocflowServiceV2
{
    /// <summary>
    /// The docflows of one kind in the Extern API v2 (routes in ExternDocflowsApiV2Service).
    /// </summary>
    public class ApiDocflowService<TDescription> : IApiDocflowService<TDescription>
        where TDescription : IDocflowDescription
    {
        internal ApiDocflowService(ExternApiJsonInvoker invoker, string rootHref, string kind)
        {
            this.invoker = invoker;
            docflowsHref = ExternApiJsonInvoker.BuildUri(rootHref, kind + "/docflows").AbsoluteUri;
        }

        public Docflow SendDocflow(AUO auo, ExternPackage package, TDescription description, byte[] senderCertificate, string senderThumbprint,
                                   IEnumerable<string> authoritativeThumbprints = null, IEnumerable<string> certificateThumbprints = null, Requisites requisites = null)
        {
            if(auo == null)
                throw new ArgumentNullException(nameof(auo));
            // A null AUO or package throws. The thumbprint lists are copied, and null ones are
            // left out of the body.
            var request = new SendDocflowRequest
                {
                    Abonent = auo.Abonent,
                    User = auo.User,
                    Organization = auo.Org,
                    Package = package ?? throw new ArgumentNullException(nameof(package)),
                    Description = description,
                    SenderCertificate = senderCertificate,
                    SenderThumbprint = senderThumbprint,
                    AuthoritativeThumbprints = authoritativeThumbprints?.ToList(),
                    CertificateThumbprints = certificateThumbprints?.ToList(),
                    Requisites = requisites
                };
            // The send goes to the docflows address itself, with no query.
            return invoker.Post<Docflow>(new Uri(docflowsHref), request);
        }

        public Transaction SendTransaction(AUO auo, Guid docflowId, ExternPackage package)
        {
            if(auo == null)
                throw new ArgumentNullException(nameof(auo));
            var request = new SendTransactionRequest
                {
                    Abonent = auo.Abonent,
                    User = auo.User,
                    Organization = auo.Org,
                    Package = package ?? throw new ArgumentNullException(nameof(package))
                };
            // A transaction for docflow d is posted to docflows/d/transactions, and the AUO goes
            // only in the body.
            return invoker.Post<Transaction>(ExternApiJsonInvoker.BuildUri(docflowsHref, $"{docflowId}/transactions"), request);
        }

        public Transaction GetTransaction(AUO auo, Guid docflowId, Guid transactionId, ExternDocFlowEnum? docflowType)
        {
            if(auo == null)
                throw new ArgumentNullException(nameof(auo));
            // The docflowType argument is added after the AUO arguments. When it is null, BuildUri
            // drops it, so the query holds only the AUO.
            var args = ExternApiJsonInvoker.AuoArgs(auo).Concat(new[] {ExternApiJsonInvoker.Arg("docflowType", docflowType)}).ToArray();
            return invoker.Get<Transaction>(ExternApiJsonInvoker.BuildUri(docflowsHref, $"{docflowId}/transactions/{transactionId}", args));
        }

        public Transaction GetTransaction(Link transactionLink)
        {
            if(transactionLink == null)
                throw new ArgumentNullException(nameof(transactionLink));
            // Uses the link's address exactly as given, with no AUO query.
            return invoker.Get<Transaction>(new Uri(transactionLink.HRef));
        }

        private readonly ExternApiJsonInvoker invoker;
        private readonly string docflowsHref;
    }
}
