/*
 * Reads and writes zip archives through DotNetZip, using only the first entry. The size and CRC
 * queries read just that entry's header. Decompression returns a stream positioned on that entry's
 * data, and compression writes the whole input as one entry named "file". An archive with no
 * entries raises CompressingException.
 */
using System.IO;
using Ionic.Zip;
using TelnoVik.GARLENOR.Channel.Compression;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Compression
{
    public class DotNetZipCompression
    {
        public long GetDecompressedSize(Stream compressedStream)
        {
            return GetFirstEntry(compressedStream).UncompressedSize;
        }

        public int GetCRC32(Stream compressedStream)
        {
            return GetFirstEntry(compressedStream).Crc;
        }

        private static ZipEntry GetFirstEntry(Stream compressedStream)
        {
            // Only the first entry's header is read, and the ZipInputStream is disposed before the
            // entry is returned, so callers use just header fields such as size and CRC.
            using (var zipInputStream = new ZipInputStream(compressedStream))
            {
                var zipEntry = zipInputStream.GetNextEntry();
                if (zipEntry == null)
                    throw new CompressingException("Ошибка разжатия. Не найден ни один ZipEntry.");
                return zipEntry;
            }
        }

        public Stream GetDecompressedStream(Stream compressedStream)
        {
            // This stream is not disposed here; it is returned to the caller, who owns it.
            var zipInputStream = new ZipInputStreamSeekable(new ZipInputStream(compressedStream));
            var zipEntry = zipInputStream.GetNextEntry();
            if (zipEntry == null)
                throw new CompressingException("Ошибка разжатия. Не найден ни один ZipEntry.");
            // A rewind on the wrapper triggers its header re-read (see
            // ZipInputStreamSeekable.Seek), so reads then return the first entry's contents.
            zipInputStream.Seek(0, SeekOrigin.Begin);
            return zipInputStream;
        }

        public void CompressStream(Stream inputStream, Stream outputStream)
        {
            using (var zipFile = new ZipFile())
            {
                zipFile.AddEntry("file", inputStream);
                // Zip64 is switched on only when the input length reaches uint.MaxValue bytes;
                // smaller inputs are saved in the classic format. This check reads the input's
                // Length.
                if (inputStream.Length >= uint.MaxValue)
                    zipFile.UseZip64WhenSaving = Zip64Option.AsNecessary;
                zipFile.Save(outputStream);
            }
        }
    }
}
