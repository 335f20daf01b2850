/*
 * Adapts byte arrays to the stream and binary-data helpers. Most methods wrap the array in a new
 * MemoryStream positioned at 0, or in BinaryData, and pass it on to the StreamExtensions methods
 * or the Gzip stream wrappers. The MemoryStream is seekable and starts at the beginning, so both
 * the whole-stream and the tail-reading stream helpers see every byte of the array.
 */
using System;
using System.IO;
using System.Text;

using TelnoVik.GARLENOR.Channel.Compression;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Extensions
{
    public static class ByteArrayExtensions
    {
        [NotNull]
        public static string DecodeString([NotNull] this byte[] array, [NotNull] Encoding encoding, bool normalizeLineEndings)
        {
            // The StreamReader inside Stream.DecodeString disposes this temporary MemoryStream,
            // which nothing else references.
            return AsMemoryStream(array).DecodeString(encoding, normalizeLineEndings);
        }

        [NotNull]
        public static string ToBase64String([NotNull] this byte[] array)
        {
            return array.AsBinaryData().ToBase64();
        }

        [NotNull]
        public static string DecodeString([NotNull] this byte[] array, [NotNull] Encoding encoding)
        {
            return AsMemoryStream(array).DecodeString(encoding, true);
        }

        [NotNull]
        public static BinaryData AsBinaryData([NotNull] this byte[] array)
        {
            if(array == null)
                throw new ArgumentNullException("array");

            return new BinaryData(array);
        }

        [NotNull]
        public static MemoryStream AsMemoryStream([NotNull] this byte[] array)
        {
            if(array == null)
                throw new ArgumentNullException("array");

            return new MemoryStream(array);
        }

        public static void WriteToFile([NotNull] this byte[] array, [NotNull] IFile file)
        {
            // Goes through Stream.WriteToFile(IFile), which creates the file's directory and
            // requires a seekable stream; a MemoryStream always qualifies.
            AsMemoryStream(array).WriteToFile(file);
        }

        public static byte[] GZipCompress([NotNull] this byte[] array)
        {
            // The compressing stream wraps the source and is itself read to the end, so reading it
            // yields the compressed form of the array. The usings dispose the wrapper before the
            // MemoryStream.
            using(var stream = array.AsMemoryStream())
            using(var compressingStream = new GzipCompressingStream(stream))
                return compressingStream.ReadToEnd();
        }

        public static byte[] GZipDecompress([NotNull] this byte[] array)
        {
            using(var stream = array.AsMemoryStream())
            using(var decompressionStream = new GzipDecompressingStream(stream))
                return decompressionStream.ReadToEnd();
        }

        [NotNull]
        public static string ToHexString([NotNull] this byte[] array)
        {
            // Each byte becomes two lowercase hex digits, so the capacity is exact: {0x0A, 0xFF}
            // gives "0aff", and an empty array gives "".
            StringBuilder sb = new StringBuilder(array.Length * 2);
            foreach(byte b in array)
                sb.Append(String.Format("{0:x2}", b));
            return sb.ToString();
        }

        [NotNull, Obsolete("Use TelnoVik.GARLENOR.LandaNex.Tools.Data.Converters.DataWithSizeConverter.ToDataWithSize")]
        public static IDataWithSize ToDataWithSize([NotNull] this byte[] content)
        {
            if(content == null)
                throw new ArgumentNullException("content");

            // GetData is called only after the using block has disposed the writable stream, so
            // keep that order.
            var builder = new DataBuilder();
            using(var source = content.AsMemoryStream())
            using(var data = builder.GetWritableStream())
                source.CopyTailTo(data);
            return builder.GetData();
        }

        public static bool StartsWith([NotNull] this byte[] content, [NotNull] byte[] prefix)
        {
            if(content == null)
                throw new ArgumentNullException("content");
            if(prefix == null)
                throw new ArgumentNullException("prefix");

            // A prefix longer than the content can never match. An empty prefix skips the loop and
            // returns true. {1,2,3} with prefix {1,2} returns true; with {1,3} it returns false at
            // index 1.
            if(content.Length < prefix.Length)
                return false;

            for(var i = 0; i < prefix.Length; ++i)
                if(content[i] != prefix[i])
                    return false;

            return true;
        }
    }
}
