/*
 * Turns a v2 Transaction into an ExternPackage by downloading what its links point at. The package
 * takes its docflow, type, id and date from the transaction. Then each document that passes the
 * filter is added with its content, followed by the bytes of each of its signatures. Every content
 * and signature is a separate request, made one after another.
 */
using System;

using KE.API.ExternApiService;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using KE.API.Tools.Http.Xml;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API.ExternDocflowServiceV2
{
    /// <summary>
    /// Loads a v2 transaction's documents: each content and signature by its link (routes in
    /// ExternDocflowsApiV2Service).
    /// </summary>
    public class LoadService : IExternApiLoadService
    {
        internal LoadService(ExternApiJsonInvoker invoker)
        {
            this.invoker = invoker;
        }

        public ExternPackage LoadPackage(ExternDocFlowEnum docflowType, Transaction transaction, Predicate<Document> documentFilter = null)
        {
            if(transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            // The transaction type serves as both the package type and TransactionName.
            var package = new ExternPackage(docflowType, transaction.DocflowId, transaction.Type)
                {
                    TransactionId = transaction.Id,
                    TransactionName = transaction.Type,
                    TransactionDate = transaction.CreationDate
                };
            foreach(var document in transaction.Documents)
            {
                // A filtered-out document also drops its signatures, since they are added only
                // inside this loop.
                if(documentFilter != null && !documentFilter(document))
                    continue;
                // Only the document's flag decides encryption; signatures are always added as
                // unencrypted.
                var encryption = document.Encrypted ? ExternEncryptionEnum.GostCipher : ExternEncryptionEnum.None;
                package.AddDocument(new ExternPackageDocument(document.Id, document.Type, document.Filename, document.ContentType, document.Compression, encryption,
                                                              document.ContentLink == null ? null : LoadContent(document.ContentLink)));
                foreach(var signature in document.Signatures)
                    package.AddSignature(new ExternPackageSignature(document.Id, signature.Signer, ExternEncryptionEnum.None, invoker.GetContentBytes(signature.ContentLink?.HRef)));
            }
            return package;
        }

        public IDataWithSize LoadContent(Link link, bool generated = false)
        {
            if(link == null)
                throw new ArgumentNullException(nameof(link));
            // With generated true, the link of a generate-transaction is followed by "/content" to
            // get the generated document; otherwise the href is fetched as it stands.
            return invoker.GetContent(generated ? ExternApiJsonInvoker.BuildUri(link.HRef, "content").AbsoluteUri : link.HRef);
        }

        private readonly ExternApiJsonInvoker invoker;
    }
}
