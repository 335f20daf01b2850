using System;

namespace Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs
{
    /// <summary>
    /// Where the printed form lies on the drive.
    /// </summary>
    public class PrintResultInfoDTO
    {
        public Uri ResultUri { get; set; }

        public string ResultMimeType { get; set; }
    }
}
