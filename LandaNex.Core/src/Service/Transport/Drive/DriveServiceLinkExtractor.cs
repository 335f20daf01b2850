/*
 * Cuts an upload link at the first case-insensitive "initpartialupload". A null link throws
 * ArgumentNullException, and a link without that marker throws ApplicationException.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public class DriveServiceLinkExtractor : IDriveServiceLinkExtractor
    {
        public string ExtractFrom(string initialUploadLink)
        {
            if(initialUploadLink == null)
                throw new ArgumentNullException(nameof(initialUploadLink));
            var betweenIndex = initialUploadLink.IndexOf("initpartialupload", StringComparison.InvariantCultureIgnoreCase);
            if(betweenIndex < 0)
                throw new ApplicationException("Ссылка для загрузки контентов в драйв имеет неподходящий формат");
            // Keeps only the part before the marker: "abc/InitPartialUpload?x" gives "abc/", and a
            // marker at index 0 gives "".
            return initialUploadLink.Remove(betweenIndex);
        }
    }
}
