/*
 * Yields the non-null data held in an ExternDocumentContent, taking a certificate that callers may
 * pass as null.
 */
using JetBrains.Annotations;
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
    public interface IExternDocumentContentRetriever
    {
        [NotNull] IDataWithSize GetContent([NotNull] ExternDocumentContent documentContent, [CanBeNull] Certificate certificate);
    }
}
