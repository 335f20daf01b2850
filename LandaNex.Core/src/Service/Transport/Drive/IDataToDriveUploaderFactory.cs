/*
 * Contract for getting a non-null data uploader for a non-null account.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public interface IDataToDriveUploaderFactory
    {
        [NotNull]
        IDataToDriveUploader CreateFor([NotNull] IAccount account);
    }
}
