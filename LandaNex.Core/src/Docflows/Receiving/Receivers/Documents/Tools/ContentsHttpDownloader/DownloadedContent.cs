/*
 * Immutable holder that pairs downloaded content with the compression and encryption type strings
 * describing it; the constructor checks none of its arguments for null.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader
{
    public class DownloadedContent
    {
        public DownloadedContent(IDataWithSize content, string compressionType, string encryptionType)
        {
            Content = content;
            CompressionType = compressionType;
            EncryptionType = encryptionType;
        }

        public IDataWithSize Content { get; }
        public string CompressionType { get; }
        public string EncryptionType { get; }
    }
}
