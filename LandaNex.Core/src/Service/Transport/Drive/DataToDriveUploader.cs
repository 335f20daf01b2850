/*
 * Uploads content to drive storage in two steps. It first sends the drive-information service a
 * request naming the drive document id, the media type and the lifetime. If the reply already
 * holds a content URI, that URI is returned and no data is sent. Otherwise the drive client
 * uploads the data to the reply's parts URI, together with the byte count the server reports as
 * already received, and the URI it returns becomes the result.
 */
using System;

using KE.API.Drive;

using Kontur.LandaNex.Api.Client.V1.Drive;
using Kontur.LandaNex.Api.Client.V1.Drive.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public class DataToDriveUploader : IDataToDriveUploader
    {
        public DataToDriveUploader(
            [NotNull] IDriveClientProvider driveClientProvider,
            [NotNull] IKELiteApiClientFactory landaNexApiClientFactory,
            [NotNull] IDriveInformationRequestCreator driveInformationRequestCreator
        )
        {
            this.driveClientProvider = driveClientProvider ?? throw new ArgumentNullException(nameof(driveClientProvider));
            this.landaNexApiClientFactory = landaNexApiClientFactory ?? throw new ArgumentNullException(nameof(landaNexApiClientFactory));
            this.driveInformationRequestCreator = driveInformationRequestCreator ?? throw new ArgumentNullException(nameof(driveInformationRequestCreator));
        }

        public RemoteDocument Upload(IAccount account, IDataWithSize data, string mediaType, Guid driveDocumentId, int? lifetimeInDays = null)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(data == null)
                throw new ArgumentNullException(nameof(data));
            if(mediaType == null)
                throw new ArgumentNullException(nameof(mediaType));

            // A null lifetime is passed through as null.
            var driveInformationRequest = driveInformationRequestCreator.Create(driveDocumentId, mediaType, lifetimeInDays);

            // The drive-information client comes from a fresh API client built for this account on
            // every call.
            var driveInformation = CreateDriveInformationClientFor(account).CreateDriveInformation(account.GetAccountKey(), driveInformationRequest);
            // If a URI comes back, the method returns early, and data and the drive client are
            // never used.
            if(driveInformation.UploadedContentUri != null)
                return new RemoteDocument(driveInformation.UploadedContentUri);

            var driveClient = CreateDriveClientFor(account);
            // The parts URI and the already-uploaded byte count both come from the server's reply,
            // so a partial earlier upload under the same drive document id is reported back to the
            // client.
            var resultUri = driveClient.Upload(data,
                                               driveInformation.UploadInformation.PartsUploadUri,
                                               mediaType,
                                               driveInformation.UploadInformation.AlreadyUploadedBytes);

            return new RemoteDocument(resultUri);
        }

        /// <summary>
        /// Uses CreateFor. In DriveClientProvider, that overload wires the web exception handler
        /// rather than the obsolete drive handler.
        /// </summary>
        private IDriveClient CreateDriveClientFor(IAccount account)
        {
            return driveClientProvider.CreateFor(account);
        }

        private IDriveInformationClient CreateDriveInformationClientFor(IAccount account)
        {
            return landaNexApiClientFactory.CreateFor(account).V1.DriveInformationClient;
        }

        private readonly IDriveClientProvider driveClientProvider;
        private readonly IKELiteApiClientFactory landaNexApiClientFactory;
        private readonly IDriveInformationRequestCreator driveInformationRequestCreator;
    }
}
