/*
 * Pulls the FSS receipt out of a zip archive. The archive stream is decompressed through the
 * injected IZipDecompressor, and the first entry whose path ends in htm or html, ignoring case, is
 * returned as in-memory data. If there is no such entry, ExtractFrom throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Compression;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fss.Tools
{
    public class ReceiptDataExtractor : IReceiptDataExtractor
    {
        public ReceiptDataExtractor([NotNull] IZipDecompressor zipDecompressor)
        {
            this.zipDecompressor = zipDecompressor ?? throw new ArgumentNullException("zipDecompressor");
        }

        public IDataWithSize ExtractFrom(IDataWithSize zipArchive)
        {
            if (zipArchive == null) throw new ArgumentNullException("zipArchive");

            DecompressedFileInfo receiptFile;

            using (var zipArchiveStream = zipArchive.GetStream())
            {
                IEnumerable<DecompressedFileInfo> decompressedFiles = zipDecompressor.Decompress(zipArchiveStream);

                // FirstOrDefault runs inside the using block, so the decompressed sequence is
                // enumerated while the archive stream is still open.
                receiptFile = decompressedFiles
                    .FirstOrDefault(file => file.RelativePath.EndsWith("htm", StringComparison.InvariantCultureIgnoreCase) ||
                                            file.RelativePath.EndsWith("html", StringComparison.InvariantCultureIgnoreCase));
            }

            if (receiptFile == null)
                throw new ApplicationException("Не смогли обнаружить квитанцию ФСС в полученном архиве.");

            return new MemoryData(receiptFile.Content);
        }

        private readonly IZipDecompressor zipDecompressor;
    }
}
