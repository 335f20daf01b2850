/*
 * Yields the non-null data of one document in a format-4 Package, with the package passed as well;
 * the certificate may be null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4
{
    public interface IPackageDocumentContentRetriever
    {
        [NotNull] IDataWithSize GetContent([NotNull] Package package, [NotNull] PackageDocument packageDocument, [CanBeNull] Certificate certificate);
    }
}
