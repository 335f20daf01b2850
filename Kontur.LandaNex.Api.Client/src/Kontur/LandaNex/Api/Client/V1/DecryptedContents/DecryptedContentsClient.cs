/*
 * Builds the docflow part of the route from the account key, organization, docflow type and
 * docflow id. It then appends the document's segments, either to ask whether the server already
 * has the decrypted content or to post where that content and its signature lie. Both calls build
 * the docflow key through GetDocflowKey, so they address a document the same way.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.ServiceDescriptions;
using Kontur.LandaNex.Api.Client.V1.Docflows;
using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.DecryptedContents
{
    /// <summary>
    /// Decrypted contents of received documents, which the program gives to the server.
    /// </summary>
    public class DecryptedContentsClient : ApiClientBase, IDecryptedContentsClient
    {
        public DecryptedContentsClient([NotNull] string versionRelation, [NotNull] IServiceDescriptionUriGetter uriGetter, [NotNull] IApiClientProxy clientProxy)
            : base(versionRelation, uriGetter, clientProxy)
        {
        }

        public bool Exists([NotNull] IAccountKey accountKey, Guid organizationId, DocflowType docflowType, Guid docflowId, Guid documentId)
        {
            if(accountKey == null)
                throw new ArgumentNullException(nameof(accountKey));
            // ToRouteSegments extends the docflow path with
            // documents/{documentId}/decrypted-content/exists. The server answers with a bare JSON
            // true or false, which is read as bool.
            return ClientProxy.Get<bool>(Route(GetDocflowKey(accountKey, organizationId, docflowType, docflowId).ToRouteSegments("documents", documentId, "decrypted-content", "exists")));
        }

        public void Upload([NotNull] DecryptedContentDTO decryptedContent, [NotNull] IAccountKey accountKey, Guid organizationId, DocflowType docflowType, Guid docflowId, Guid documentId)
        {
            // Both arguments are checked before the route is built, so nothing is sent with a
            // missing body or key.
            if(decryptedContent == null)
                throw new ArgumentNullException(nameof(decryptedContent));
            if(accountKey == null)
                throw new ArgumentNullException(nameof(accountKey));
            // The answer body is read as object and dropped. Only an error status, which the
            // connector turns into an exception, tells the caller that the upload failed.
            ClientProxy.Post<DecryptedContentDTO, object>(Route(GetDocflowKey(accountKey, organizationId, docflowType, docflowId).ToRouteSegments("documents", documentId, "decrypted-content")), decryptedContent);
        }

        private static DocflowKey GetDocflowKey(IAccountKey accountKey, Guid organizationId, DocflowType docflowType, Guid docflowId)
        {
            // Only the account key can be null, and callers check it first. The Guids and the
            // docflow type are value types and go into the key as they are.
            return new DocflowKey {AccountKey = accountKey, OrganizationId = organizationId, DocflowType = docflowType, DocflowId = docflowId};
        }
    }
}
