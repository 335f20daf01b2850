/*
 * Maps a compression choice, given either as an ExternCompressionEnum or as a URN string, to a
 * stream wrapper that compresses or decompresses content. The string overloads resolve the URN
 * through ToCompressionType and then call the enum overloads. The IData overloads open the data's
 * stream, wrap it through the Stream overloads and read the whole result out. Compression and
 * decompression have the same shape, so GZip and PKZip each need a matching case in both switches.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
    using System;
    using System.IO;
    using System.Linq;

    using KE.API;
    using KE.API.TransportObjects;
    using KE.API.TransportObjects.TransportPackage;

    using TelnoVik.GARLENOR.Channel.Compression;
    using TelnoVik.GARLENOR.LandaNex.Tools.Data;
    using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

    /// <summary>
    /// Утилита для компрессии и декомпрессии содержимого
    /// </summary>
    public class ContentCompressor : IContentCompressor
    {
        public IDataWithSize Compress(IData data, string compressionTypeUrn)
        {
            return Compress(data, this.ToCompressionType(compressionTypeUrn));
        }

        public Stream Compress(Stream contentStream, string compressionTypeUrn)
        {
            return Compress(contentStream, this.ToCompressionType(compressionTypeUrn));
        }

        /// <summary>
        /// ReadData runs while both streams are still open; the using blocks then dispose the
        /// wrapper and the source stream.
        /// </summary>
        public IDataWithSize Compress(IData data, ExternCompressionEnum compressionType)
        {
            using (var stream = data.GetStream())
            {
                using (var compressedStream = Compress(stream, compressionType))
                {
                    return compressedStream.ReadData();
                }
            }
        }

        public Stream Compress(Stream contentStream, ExternCompressionEnum compressionType)
        {
            switch (compressionType)
            {
                case ExternCompressionEnum.None:
                    // No wrapping happens here: the caller gets back the very stream it passed in,
                    // so disposing the result also disposes the input.
                    return contentStream;
                case ExternCompressionEnum.GZip:
                    return new GzipCompressingStream(contentStream);
                case ExternCompressionEnum.PKZip:
                    return new ZipCompressingStream(contentStream);
                default:
                    // Reached only for enum values outside the three handled cases; the value's
                    // name is passed as the parameter name.
                    throw new ArgumentOutOfRangeException(compressionType.ToString());
            }
        }

        public IDataWithSize Decompress(IData data, string compressionTypeUrn)
        {
            return Decompress(data, this.ToCompressionType(compressionTypeUrn));
        }

        public Stream Decompress(Stream contentStream, string compressionTypeUrn)
        {
            return Decompress(contentStream, this.ToCompressionType(compressionTypeUrn));
        }

        public IDataWithSize Decompress(IData data, ExternCompressionEnum compressionType)
        {
            using (var stream = data.GetStream())
            {
                using (var decompressedStream = Decompress(stream, compressionType))
                {
                    return decompressedStream.ReadData();
                }
            }
        }

        public Stream Decompress(Stream contentStream, ExternCompressionEnum compressionType)
        {
            switch (compressionType)
            {
                case ExternCompressionEnum.None:
                    return contentStream;
                case ExternCompressionEnum.GZip:
                    return new GzipDecompressingStream(contentStream);
                case ExternCompressionEnum.PKZip:
                    return new ZipDecompressingStream(contentStream);
                default:
                    throw new ArgumentOutOfRangeException(compressionType.ToString());
            }
        }

        /// <summary>
        /// A missing URN, or one whose text is not recognised, yields None, so unknown compression
        /// names pass content through unchanged instead of failing.
        /// </summary>
        private ExternCompressionEnum ToCompressionType(string compressionTypeUrn)
        {
            if (string.IsNullOrEmpty(compressionTypeUrn))
            {
                return ExternCompressionEnum.None;
            }

            // Case is ignored and only the text after the last colon counts: for example
            // "urn:compression:GZip" becomes "gzip" and maps to GZip, while a string with no colon
            // is matched whole.
            switch (compressionTypeUrn.ToLowerInvariant().Split(':').Last())
            {
                case "gz":
                case "gzip":
                    return ExternCompressionEnum.GZip;
                case "zip":
                case "pkzip":
                    return ExternCompressionEnum.PKZip;
                default:
                    return ExternCompressionEnum.None;
            }
        }
    }
}
