/*
 * Wraps document content held as plain data, zip-compressed data, or both. Reads prefer the plain
 * copy and otherwise decompress the zipped copy on the fly. The reported location and compression
 * stay fixed at file system and zip, whichever copy exists.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class DocumentContentFile : IDocumentContent
    {
        public DocumentContentFile(Guid id, IDataWithSize data, IDataWithSize compressedData)
        {
            Id = id;

            // At least one copy is required, because every member below relies on this to pick a
            // non-null source.
            if (data == null && compressedData == null)
                throw new ArgumentException("data and compressedData are null");

            this.data = data;
            this.compressedData = compressedData;
        }

        public IDataWithSize GetData()
        {
            if (data != null)
                return data;

            return new DotNetZipDecompressedData(compressedData);
        }

        public IDataWithSize GetZipCompressedData()
        {
            if (compressedData != null)
                return compressedData;

            // Content held only as plain data cannot supply a compressed form, so this throws
            // NotSupportedException.
            throw new NotSupportedException();
        }

        public byte[] GetContent()
        {
            using (var stream = GetData().GetStream())
                return stream.TailToArray();
        }

        public Guid Id { get; private set; }

        public bool IsAvailable
        {
            get
            {
                // The plain copy wins when both copies exist, matching GetData.
                if (data == null)
                    return compressedData.IsAvailable;

                return data.IsAvailable;
            }
        }

        public bool HasContent
        {
            get
            {
                if (data == null)
                    return compressedData.Size > 0;

                return data.Size > 0;
            }
        }

        public DocumentContentLocation Location { get { return DocumentContentLocation.FileSystem; } }

        public DocumentContentCompression Compression { get { return DocumentContentCompression.Zip; } }

        public DocumentContentInfo ToDocumentContentInfo()
        {
            // An empty byte array is passed, so the resulting info carries the id, location and
            // compression but no content bytes.
            return new DocumentContentInfo(Id, new byte[] { }, Location, Compression);
        }

        private readonly IDataWithSize data;
        private readonly IDataWithSize compressedData;
    }
}
