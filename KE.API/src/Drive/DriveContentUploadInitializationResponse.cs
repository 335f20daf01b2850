/*
 * Plain holder for an upload session id, a name, a parts upload URI and the count of bytes already
 * uploaded.
 */
namespace KE.API.Drive
{
    public class DriveContentUploadInitializationResponse
    {
        public string UploadSessionId { get; set; }

        public string Name { get; set; }

        public string PartsUploadUri { get; set; }

        public long AlreadyUploadedBytes { get; set; }
    }
}
