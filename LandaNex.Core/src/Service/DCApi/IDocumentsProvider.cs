/*
 * Declares fetching the Document transport objects of one transaction, addressed by account,
 * organization id, DCType, dcId and transaction id, without their decrypted content; the array is
 * annotated never null.
 */
using System;
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using Document = KE.API.ExternDocflowServiceV2.TransportObjects.Document;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.DCApi
{
    public interface IDocumentsProvider
    {
        [NotNull]
        Document[] GetDocumentsWithoutDecryptedContent([NotNull] IAccount account, Guid organizationId, DCType dcType, Guid dcId, Guid transactionId);
    }
}
