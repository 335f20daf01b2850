/*
 * Contract for getting a non-null document uploader for a non-null account.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public interface IDocumentToDriveUploaderFactory
    {
        [NotNull]
        IDocumentToDriveUploader CreateFor([NotNull] IAccount account);
    }
}
