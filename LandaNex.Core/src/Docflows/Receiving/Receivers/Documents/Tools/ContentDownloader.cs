/*
 * Fetches a received document's content and reports how it is compressed and encrypted. Inline
 * ContentData wins. Otherwise a per-account HTTP downloader fetches one of two URIs. The original
 * ContentUri keeps the document's declared compression and encryption. The server-side
 * DecryptedContentUri has its compression detected from the bytes and its encryption set to None.
 * The DownloadedContent result is the shape DocumentContentDecryptor.Decrypt takes, and that
 * method reads its EncryptionType.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Compression;
using TelnoVik.GARLENOR.LandaNex.Tools.Data.Converters;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools
{
    public class ContentDownloader : IContentDownloader
    {
        public ContentDownloader([NotNull] IContentsHttpDownloaderFactory contentsHttpDownloaderFactory,
                                 [NotNull] ICompressionDetector compressionDetector,
                                 [NotNull] IDataWithSizeConverter dataWithSizeConverter)
        {
            this.contentsHttpDownloaderFactory = contentsHttpDownloaderFactory ?? throw new ArgumentNullException("contentsHttpDownloaderFactory");
            this.compressionDetector = compressionDetector ?? throw new ArgumentNullException("compressionDetector");
            this.dataWithSizeConverter = dataWithSizeConverter ?? throw new ArgumentNullException("dataWithSizeConverter");
        }

        public DownloadedContent Download(Models.LandaNexDocument document, IDC dc, IAccount account)
        {
            if (document == null) throw new ArgumentNullException("document");
            if (dc == null) throw new ArgumentNullException("dc");
            if (account == null) throw new ArgumentNullException("account");

            // Content already embedded in the document needs no HTTP call, so no downloader is
            // created.
            if (document.ContentData != null)
            {
                return new DownloadedContent(
                    dataWithSizeConverter.ToDataWithSize(document.ContentData),
                    document.CompressionType,
                    document.EncryptionType);
            }

            var contentsHttpDownloader = contentsHttpDownloaderFactory.CreateFor(account);

            // FSS and PFR documents always take the original content even when a decrypted URI
            // exists, so their declared encryption type is kept.
            if (document.DecryptedContentUri == null ||
                dc.DCType == DCType.Fss ||
                dc.DCType == DCType.Pfr)
            {
                return new DownloadedContent(
                    contentsHttpDownloader.Download(document.ContentUri),
                    document.CompressionType,
                    document.EncryptionType);
            }

            var downloadedContent = contentsHttpDownloader.Download(document.DecryptedContentUri);

            // Compression is detected from the downloaded bytes instead of taken from
            // document.CompressionType, and encryption is reported as None for this copy.
            return new DownloadedContent(
                downloadedContent,
                compressionDetector.GetCompressionType(downloadedContent),
                Models.Types.EncryptionType.None);
        }

        private readonly IContentsHttpDownloaderFactory contentsHttpDownloaderFactory;
        private readonly ICompressionDetector compressionDetector;
        private readonly IDataWithSizeConverter dataWithSizeConverter;
    }
}
