/*
 * Unpacks a zip stream into a non-null list of DecompressedFileInfo, a type from the RequestLog
 * namespace.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;
using System.Collections.Generic;
using JetBrains.Annotations;
using System.IO;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Compression
{
    public interface IZipDecompressor
    {
        [NotNull]
        IList<DecompressedFileInfo> Decompress([NotNull] Stream content);
    }
}
