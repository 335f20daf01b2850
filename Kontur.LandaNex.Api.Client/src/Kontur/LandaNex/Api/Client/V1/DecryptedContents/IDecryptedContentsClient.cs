using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.V1.Docflows;
using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.DecryptedContents
{
    public interface IDecryptedContentsClient
    {
        /// <summary>
        /// GET {docflow}/documents/{documentId}/decrypted-content/exists: true or false.
        /// </summary>
        bool Exists([NotNull] IAccountKey accountKey, Guid organizationId, DocflowType docflowType, Guid docflowId, Guid documentId);

        /// <summary>
        /// POST {docflow}/documents/{documentId}/decrypted-content: where the decrypted content (and its signature) lie on the drive.
        /// </summary>
        void Upload([NotNull] DecryptedContentDTO decryptedContent, [NotNull] IAccountKey accountKey, Guid organizationId, DocflowType docflowType, Guid docflowId, Guid documentId);
    }
}
