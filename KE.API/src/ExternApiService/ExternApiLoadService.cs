/*
 * Turns a transaction that has already been fetched into a transport package without any network
 * call. The package header comes from the transaction's docflow id, type and date. Then each
 * document that passes the optional filter adds its content and its signatures. Documents that
 * fail the filter add neither.
 */
using System;

using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API.ExternApiService
{
    /// <summary>
    /// Makes a transport package of a v1 transaction's documents, whose contents and signatures come inline.
    /// </summary>
    public class ExternApiLoadService : IExternApiLoadService
    {

        public ExternPackage LoadPackage(ExternDocFlowEnum docflowType, ExternTransaction transaction, Predicate<ExternDocument> documentFilter = null)
        {
            if(transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            // A transaction with no docflow id gets Guid.Empty. The transaction type is used both
            // in the constructor and as the name.
            var package = new ExternPackage(docflowType, transaction.Docflow?.GuidValue ?? Guid.Empty, transaction.Type)
                {
                    TransactionId = transaction.Id?.GuidValue,
                    TransactionName = transaction.Type,
                    TransactionDate = transaction.Date
                };
            foreach(var document in transaction.Documents)
            {
                // With no filter, every document is taken.
                if(documentFilter != null && !documentFilter(document))
                    continue;
                // A document without an id gets a new Guid, so that its signatures below still
                // point at it within this package.
                var documentId = document.Id?.GuidValue ?? Guid.NewGuid();
                var content = document.Content;
                package.AddDocument(new ExternPackageDocument(documentId, document.Type, document.Filename, content?.ContentType,
                                                              content?.Compression ?? ExternCompressionEnum.None, content?.Encryption ?? ExternEncryptionEnum.None,
                                                              content?.Data == null ? null : new MemoryData(content.Data)));
                // The signatures are keyed by the same documentId and always marked as
                // unencrypted.
                foreach(var signature in document.Signatures)
                    package.AddSignature(new ExternPackageSignature(documentId, signature.SignerType, ExternEncryptionEnum.None, signature.Data));
            }
            return package;
        }
    }
}
