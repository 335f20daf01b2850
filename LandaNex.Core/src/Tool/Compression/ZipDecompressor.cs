/*
 * Reads a zip stream sequentially and returns the name and full content of each file entry in
 * archive order, skipping entries that are not files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Compression
{
    public class ZipDecompressor : IZipDecompressor
    {
        public IList<DecompressedFileInfo> Decompress(Stream content)
        {
            if(content == null)
                throw new ArgumentNullException(nameof(content));
            var result = new List<DecompressedFileInfo>();
            using(var zipInputStream = new ZipInputStream(content))
                while(true)
                {
                    // GetNextEntry returns null after the last entry, which ends the loop, and
                    // each entry's data is read before the next call moves on.
                    var entry = zipInputStream.GetNextEntry();
                    if(entry == null)
                        break;
                    if(entry.IsFile)
                        result.Add(new DecompressedFileInfo(entry.Name, zipInputStream.TailToArray()));
                }
            return result;
        }
    }
}
