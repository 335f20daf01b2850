using System;

namespace Kontur.LandaNex.Api.Client.V1.Drive.POCOs
{
    /// <summary>
    /// UploadedContentUri when the content is on the drive already, else where to upload it.
    /// </summary>
    public class DriveInformationDTO
    {
        public Uri UploadedContentUri { get; set; }

        public UploadInformationDTO UploadInformation { get; set; }
    }
}
