using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.V1.Drive.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Drive
{
    public interface IDriveInformationClient
    {
        /// <summary>
        /// POST {v1}/accounts/{accountKey}/drive-information: where to upload a content to the drive, or its address when it is there already.
        /// </summary>
        [NotNull]
        DriveInformationDTO CreateDriveInformation([NotNull] IAccountKey accountKey, [NotNull] DriveInformationRequestDTO request);
    }
}
