using System;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API.Drive
{
    /// <summary>
    /// Puts contents on the drive and fetches them from it.
    /// </summary>
    public interface IDriveClient
    {
        /// <summary>
        /// Sends the content from byte alreadyUploadedBytes on (the server holds the bytes before it) to the
        /// upload link and returns the address of the stored content.
        /// </summary>
        Uri Upload(IDataWithSize data, Uri partsUploadUri, string mediaType, long alreadyUploadedBytes);

        IDataWithSize Download(string contentUri);
    }
}
