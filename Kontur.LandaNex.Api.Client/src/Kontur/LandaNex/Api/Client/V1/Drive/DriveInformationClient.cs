/*
 * Asks the server, with one POST under the account route, where a content goes on the drive. The
 * request is sent as given, and the answer is read back as a DriveInformationDTO. Both arguments
 * are checked for null before the route is built, so a null argument throws ArgumentNullException
 * and nothing is sent.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.ServiceDescriptions;
using Kontur.LandaNex.Api.Client.V1.Drive.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Drive
{
    /// <summary>
    /// Places for contents on the drive.
    /// </summary>
    public class DriveInformationClient : ApiClientBase, IDriveInformationClient
    {
        public DriveInformationClient([NotNull] string versionRelation, [NotNull] IServiceDescriptionUriGetter uriGetter, [NotNull] IApiClientProxy clientProxy)
            : base(versionRelation, uriGetter, clientProxy)
        {
        }

        [NotNull]
        public DriveInformationDTO CreateDriveInformation([NotNull] IAccountKey accountKey, [NotNull] DriveInformationRequestDTO request)
        {
            if(accountKey == null)
                throw new ArgumentNullException(nameof(accountKey));
            if(request == null)
                throw new ArgumentNullException(nameof(request));
            return ClientProxy.Post<DriveInformationRequestDTO, DriveInformationDTO>(Route("accounts", accountKey, "drive-information"), request);
        }
    }
}
