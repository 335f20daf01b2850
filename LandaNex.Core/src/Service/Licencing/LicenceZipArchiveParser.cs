/*
 * Unpacks a zip stream into a map from each entry's relative path to its content bytes, which is
 * the form LicenceInfoParser looks files up in.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Tool.Compression;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing
{
    internal class LicenceZipArchiveParser
    {
        public LicenceZipArchiveParser()
            : this(new ZipDecompressor())
        {
        }

        public LicenceZipArchiveParser([NotNull] IZipDecompressor zipDecompressor)
        {
            if(zipDecompressor == null)
                throw new ArgumentNullException(nameof(zipDecompressor));
            this.zipDecompressor = zipDecompressor;
        }

        public IDictionary<string, byte[]> Parse([NotNull] System.IO.Stream contentStream)
        {
            var files = zipDecompressor.Decompress(contentStream);
            // Keys use the default string comparer, so lookups by name are case-sensitive.
            var result = new Dictionary<string, byte[]>(files.Count);
            foreach(var file in files)
                result[file.RelativePath] = file.Content;
            return result;
        }

        [NotNull]
        private readonly IZipDecompressor zipDecompressor;
    }
}
