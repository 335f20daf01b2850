using System;

namespace Kontur.LandaNex.Api.Client.V1.DecryptedContents
{
    /// <summary>
    /// Where a decrypted content and its signature lie on the drive.
    /// </summary>
    public class DecryptedContentDTO
    {
        public Uri DecryptedContentUri { get; set; }

        public Uri SignatureContentUri { get; set; }

        public string FileName { get; set; }

        public bool IsPartiallySuccessful { get; set; }
    }
}
