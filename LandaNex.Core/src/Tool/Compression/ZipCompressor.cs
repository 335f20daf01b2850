/*
 * Writes entries into a zip archive on a caller-supplied stream, one AddEntry call per entry.
 * Disposing the compressor disposes the zip stream, and because IsStreamOwner is false the
 * underlying stream stays open for the caller.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Compression
{
    internal class ZipCompressor : IZipCompressor
    {
        static ZipCompressor()
        {
            // ZipStrings.CodePage is a static SharpZipLib setting, so assigning it in the static
            // constructor affects entry-name handling for all SharpZipLib zip code in the process,
            // not only this class.
            ZipStrings.CodePage = 866;
        }

        public ZipCompressor([NotNull] Stream stream)
        {
            // Zip64 is turned off, so entries are written without Zip64 extensions.
            var zipOutputStream = new ZipOutputStream(stream)
                                  {
                                          IsStreamOwner = false,
                                          UseZip64 = UseZip64.Off
                                  };
            this.zipOutputStream = zipOutputStream;
            // SetLevel fixes the deflate level at 6 for every entry this compressor writes.
            this.zipOutputStream.SetLevel(6);
        }

        public void AddEntry([NotNull] string name, [NotNull] Stream entryStream)
        {
            // Entries are written one after another: each is opened, filled by copying
            // entryStream, and closed before the next one starts.
            zipOutputStream.PutNextEntry(new ZipEntry(name));
            entryStream.CopyStreamTo(zipOutputStream);
            zipOutputStream.CloseEntry();
        }

        public void Dispose()
        {
            zipOutputStream.Dispose();
        }

        [NotNull]
        private readonly ZipOutputStream zipOutputStream;
    }
}
