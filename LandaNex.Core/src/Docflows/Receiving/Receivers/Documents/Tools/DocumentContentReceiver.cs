/*
 * Turns a document's metadata into usable bytes by chaining three injected collaborators. The
 * downloader returns bytes together with their compression and encryption types. The decryptor
 * gets that whole result along with the account, DC and document. The compressor then gets only
 * the decrypted bytes plus the compression type, converted to the external form it takes. The four
 * services are set once in the constructor, and no other state is kept between calls.
 */
using System;
using KE.API;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.Converters;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools
{
    public class DocumentContentReceiver : IDocumentContentReceiver
    {
        public DocumentContentReceiver([NotNull] IContentCompressor contentCompressor,
                                       [NotNull] IExternCompressionTypeConverter compressionTypeConverter,
                                       [NotNull] IContentDownloader contentDownloader,
                                       [NotNull] IDocumentContentDecryptor documentContentDecryptor)
        {
            this.contentCompressor = contentCompressor ?? throw new ArgumentNullException("contentCompressor");
            this.compressionTypeConverter = compressionTypeConverter ?? throw new ArgumentNullException("compressionTypeConverter");
            this.contentDownloader = contentDownloader ?? throw new ArgumentNullException("contentDownloader");
            this.documentContentDecryptor = documentContentDecryptor ?? throw new ArgumentNullException("documentContentDecryptor");
        }

        /// <summary>
        /// The order is fixed: download, decrypt, then decompress. Decompression uses the
        /// compression type returned by the download, which may be detected rather than taken from
        /// the document.
        /// </summary>
        public IDataWithSize Receive(IAccount account, IDC dc, Models.LandaNexDocument document)
        {
            // Arguments are checked before anything is downloaded, so bad input causes no request.
            if (account == null) throw new ArgumentNullException("account");
            if (dc == null) throw new ArgumentNullException("dc");
            if (document == null) throw new ArgumentNullException("document");

            // The downloader may return content embedded in the document without any request. The
            // whole result is kept because decryption needs its encryption type and decompression
            // needs its compression type.
            var downloadedContent = contentDownloader.Download(document, dc, account);

            // When the download reports encryption type None, the decryptor's selected service is
            // expected to handle that case.
            var decryptedContent = documentContentDecryptor.Decrypt(account, dc, document, downloadedContent);

            // The compression type comes from the download result, not from the document. For
            // content taken from a decrypted link, this is the type detected from the bytes
            // themselves.
            return contentCompressor.Decompress(decryptedContent, compressionTypeConverter.ToExternCompression(downloadedContent.CompressionType));
        }

        private readonly IContentCompressor contentCompressor;
        private readonly IExternCompressionTypeConverter compressionTypeConverter;
        private readonly IContentDownloader contentDownloader;
        private readonly IDocumentContentDecryptor documentContentDecryptor;
    }
}
