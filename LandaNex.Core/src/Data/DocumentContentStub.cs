/*
 * In-memory IDocumentContent over a fixed byte array: always available, stored as Blob with no
 * compression, and its data is served by wrapping the array in a new MemoryData on each call.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class DocumentContentStub : IDocumentContent
    {
        public DocumentContentStub(Guid id, byte[] content)
        {
            this.id = id;
            this.content = content;
        }

        public bool IsAvailable => true;

        /// <summary>
        /// An empty array means no content; content must not be null here.
        /// </summary>
        public bool HasContent => content.Length != 0;

        public DocumentContentLocation Location => DocumentContentLocation.Blob;

        public DocumentContentCompression Compression => DocumentContentCompression.None;

        /// <summary>
        /// Conversion to DocumentContentInfo is not supported and always throws.
        /// </summary>
        public DocumentContentInfo ToDocumentContentInfo() => throw new NotSupportedException();

        public IDataWithSize GetData() => new MemoryData(content);

        /// <summary>
        /// Streams the data through SharpZipCompressedData and reads the whole stream into new
        /// data; the stream is disposed afterwards.
        /// </summary>
        public IDataWithSize GetZipCompressedData()
        {
            using(var stream = new SharpZipCompressedData(GetData()).GetStream())
                return stream.ReadData();
        }

        public byte[] GetContent() => content;

        public Guid Id => id;

        private readonly Guid id;
        private readonly byte[] content;
    }
}
