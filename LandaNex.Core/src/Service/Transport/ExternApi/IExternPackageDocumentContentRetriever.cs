/*
 * Yields the non-null data of one document inside an ExternPackage; the whole package is passed as
 * well, and the certificate may be null.
 */
using JetBrains.Annotations;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
    public interface IExternPackageDocumentContentRetriever
    {
        [NotNull] IDataWithSize GetContent([NotNull] ExternPackage package, [NotNull] ExternPackageDocument packageDocument, [CanBeNull] Certificate certificate);
    }
}
