/*
 * Presents gzip data in decompressed form. The decompressed size is read from the gzip trailer at
 * construction, and each GetStream call opens a fresh decompressing stream over the source.
 */
using System.IO;
using TelnoVik.GARLENOR.Channel.Compression;
namespace TelnoVik.GARLENOR.LandaNex.Tools.Data
{
    public class GZipDecompressedData : IDataWithSize
    {
        public GZipDecompressedData(IData data)
        {
            this.data = data;
            Size = GetUncompressedSize(data);
        }

        public Stream GetStream()
        {
            return new DecompressingStream(data.GetStream());
        }

        public bool IsAvailable { get { return data.IsAvailable; } }
        public long Size { get; private set; }

        /// <summary>
        /// The last four bytes of a gzip stream hold the uncompressed length modulo 2^32,
        /// little-endian, so they are assembled low byte first; for example, bytes 10 27 00 00
        /// (hex) give 0x2710 = 10000. The source stream must support seeking from the end.
        /// </summary>
        private int GetUncompressedSize(IData data)
        {
            using(var stream = data.GetStream())
            {
                stream.Seek(-4, SeekOrigin.End);
                var uSize = stream.ReadByte();
                uSize |= stream.ReadByte() << 8;
                uSize |= stream.ReadByte() << 16;
                uSize |= stream.ReadByte() << 24;
                return uSize;
            }
        }

        private readonly IData data;

        /// <summary>
        /// Owns the source stream it wraps, as GZipCompressedData's stream does.
        /// </summary>
        private class DecompressingStream : GzipDecompressingStream
        {
            public DecompressingStream(Stream inputStream)
                : base(inputStream)
            {
                this.inputStream = inputStream;
            }

            /// <summary>
            /// Each Dispose call closes the source, and base cleanup runs even if closing throws.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                try
                {
                    if(disposing)
                        inputStream.Close();
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }

            private readonly Stream inputStream;
        }
    }
}
