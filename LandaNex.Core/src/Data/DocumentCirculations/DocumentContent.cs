using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Compression;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    [Immutable]
    public class DocumentContent : IDocumentContent
    {
        public DocumentContent(Guid documentId, [NotNull] IDataWithSize content)
            : this(documentId, content, GZipProvider.Gzip())
        {
        }

        public DocumentContent(Guid documentId, [NotNull] IDataWithSize content, [NotNull] IGzip gzip)
        {
            if(content == null)
                throw new ArgumentNullException("content");
            if(gzip == null)
                throw new ArgumentNullException("gzip");
            id = documentId;
            contentData = content;
            this.gzip = gzip;
        }

        [Obsolete("Use constructor with IDataWithSize")]
        public DocumentContent(Guid documentId, [NotNull] byte[] documentContent)
            : this(documentId, documentContent, GZipProvider.Gzip())
        {
        }

        [Obsolete("Use constructor with IDataWithSize")]
        public DocumentContent(Guid documentId, [NotNull] byte[] documentContent, [NotNull] IGzip gzip)
        {
            if(documentContent == null)
                throw new ArgumentNullException("documentContent");
            if(gzip == null)
                throw new ArgumentNullException("gzip");
            id = documentId;
            contentData = documentContent.ToDataWithSize();
            this.gzip = gzip;
        }

        public DocumentContent(DocumentContentInfo documentContentInfo)
            : this(documentContentInfo, GZipProvider.Gzip())
        {
        }

        /// <summary>
        /// Decompression happens once, here, so later calls to GetData and GetContent work on the
        /// plain bytes.
        /// </summary>
        public DocumentContent(DocumentContentInfo documentContentInfo, [NotNull] IGzip gzip)
        {
            this.gzip = gzip;
            id = documentContentInfo.Id;
            contentData = GetDecompressedContent(documentContentInfo.CompressedContent, gzip);
        }

        public bool IsAvailable => true;

        public bool HasContent => contentData.Size > 0;

        public IDataWithSize GetData()
        {
            return contentData;
        }

        /// <summary>
        /// Wraps the plain data in SharpZipCompressedData on each call. This is separate from the
        /// IGzip compression used for persistence.
        /// </summary>
        public IDataWithSize GetZipCompressedData()
        {
            return new SharpZipCompressedData(contentData).ToDataWithSize();
        }

        public byte[] GetContent()
        {
            return contentData.ReadAllBytes();
        }

        public Guid Id => id;

        public DocumentContentLocation Location => DocumentContentLocation.Blob;

        public DocumentContentCompression Compression => DocumentContentCompression.GZip;

        /// <summary>
        /// Virtual so that a subclass can return a different info type around the same bytes from
        /// GetCompressedContent.
        /// </summary>
        public virtual DocumentContentInfo ToDocumentContentInfo()
        {
            return new DocumentContentInfo(id, GetCompressedContent(), Location, Compression);
        }

        protected byte[] GetCompressedContent()
        {
            // Empty content is stored as an empty array rather than compressed. This mirrors
            // GetDecompressedContent, which returns an empty array without decompressing it.
            return contentData.Size > 0 ? gzip.Compress(contentData).ReadAllBytes() : new byte[0];
        }

        private static IDataWithSize GetDecompressedContent(byte[] compressedContent, IGzip gzip)
        {
            var dataWithSize = new MemoryData(compressedContent);
            // Example: a zero-length array from storage becomes zero-length content, so HasContent
            // is false. Any other length goes through gzip.Decompress.
            return dataWithSize.Size > 0 ? gzip.Decompress(dataWithSize).ToDataWithSize() : dataWithSize;
        }

        private readonly Guid id;
        private readonly IDataWithSize contentData;
        private readonly IGzip gzip;
    }
}
