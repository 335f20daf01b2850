/*
 * The body of CreateDriveInformation. DaysToLive is nullable, so a lifetime can be left unset.
 */
using System;

namespace Kontur.LandaNex.Api.Client.V1.Drive.POCOs
{
    public class DriveInformationRequestDTO
    {
        public Guid ContentDriveId { get; set; }

        public string ContentType { get; set; }

        public int? DaysToLive { get; set; }
    }
}
