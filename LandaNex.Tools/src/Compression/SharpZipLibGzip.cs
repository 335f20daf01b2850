/*
 * Implements IGzip with the GzipCompressingStream and GzipDecompressingStream types. The IData
 * overloads wrap the input in compressed or decompressed data objects. The obsolete byte-array
 * overloads put a memory stream over the input, wrap it in the matching stream, and read that
 * stream to its end.
 */
using TelnoVik.GARLENOR.Channel.Compression;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Compression
{
    public class SharpZipLibGzip : IGzip
    {
        public IData Compress(IData data)
        {
            return new GZipCompressedData(data);
        }

        public IData Decompress(IData data)
        {
            return new GZipDecompressedData(data);
        }

        [System.Obsolete("Use methods with IData")]
        public byte[] Compress(byte[] data)
        {
            using (var ms = data.AsMemoryStream())
            {
                // The compressing stream is read, not written: it pulls from ms, and its output is
                // the compressed form of the input.
                using (var compressingStream = new GzipCompressingStream(ms))
                    return compressingStream.TailToArray();
            }
        }

        [System.Obsolete("Use methods with IData")]
        public byte[] Decompress(byte[] data)
        {
            using (var ms = data.AsMemoryStream())
            {
                using (var decompressingStream = new GzipDecompressingStream(ms))
                    return decompressingStream.TailToArray();
            }
        }
    }
}
