/*
 * An address for uploading parts, and how many bytes the drive holds already.
 */
using System;

namespace Kontur.LandaNex.Api.Client.V1.Drive.POCOs
{
    public class UploadInformationDTO
    {
        public Uri PartsUploadUri { get; set; }

        public long AlreadyUploadedBytes { get; set; }
    }
}
