/*
 * Implements IGzip with the framework's GZipStream. The IData overloads return wrapper objects
 * built from the input. The obsolete byte-array overloads compress or decompress the whole array
 * in memory at once.
 */
using System.IO;
using System.IO.Compression;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Compression
{
    public class FrameworkGzip : IGzip
    {
        public IData Compress(IData data)
        {
            return new FrameworkGZipCompressedData(data);
        }

        public IData Decompress(IData data)
        {
            return new FrameworkGZipDecompressedData(data);
        }

        [System.Obsolete("Use methods with IData")]
        public byte[] Compress(byte[] data)
        {
            var ms = new MemoryStream();
            // Disposing the GZipStream before ToArray writes out the remaining compressed data and
            // the gzip footer; leaveOpen keeps ms open for that read.
            using (var xs = new GZipStream(ms, CompressionMode.Compress, true))
            {
                xs.Write(data, 0, data.Length);
            }
            return ms.ToArray();
        }

        [System.Obsolete("Use methods with IData")]
        public byte[] Decompress(byte[] data)
        {
            using (var ms = data.AsMemoryStream())
            {
                using (var xs = new GZipStream(ms, CompressionMode.Decompress, true))
                {
                    // Reads the decompressed stream to its end and returns everything it produced.
                    return xs.TailToArray();
                }
            }
        }
    }
}
