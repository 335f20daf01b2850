/*
 * Packs the drive id, content type and optional lifetime into the request DTO for the
 * drive-information service. Content type is required, and a null lifetime stays null.
 */
using System;

using Kontur.LandaNex.Api.Client.V1.Drive;
using Kontur.LandaNex.Api.Client.V1.Drive.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public class DriveInformationRequestCreator : IDriveInformationRequestCreator
    {
        public DriveInformationRequestDTO Create(Guid contentInDriveId, string contentType, int? daysToLive = null)
        {
            if(contentType == null)
                throw new ArgumentNullException(nameof(contentType));

            return new DriveInformationRequestDTO
                   {
                       ContentDriveId = contentInDriveId,
                       ContentType = contentType,
                       DaysToLive = daysToLive
                   };
        }
    }
}
