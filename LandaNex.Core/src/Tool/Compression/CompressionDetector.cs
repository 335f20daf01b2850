/*
 * Classifies content as gzip, zip or uncompressed by comparing its first bytes with fixed
 * signatures, opening a fresh stream from the content for each signature checked.
 */
using System;
using System.Collections;
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Compression
{
    public class CompressionDetector : ICompressionDetector
    {
        public string GetCompressionType(IDataWithSize content)
        {
            if(content == null)
                throw new ArgumentNullException(nameof(content));
            // Gzip is checked first, and content matching neither header returns
            // CompressionType.None.
            if(CheckByHeader(content, GzipHeader))
                return CompressionType.Gzip;
            if(CheckByHeader(content, ZipHeader))
                return CompressionType.PkZip;
            return CompressionType.None;
        }

        private static bool CheckByHeader(IDataWithSize content, byte[] header)
        {
            // Content shorter than the header cannot match, so a 2-byte payload, for example,
            // returns false here without opening a stream.
            if(content.Size < header.Length)
                return false;
            var actualHeader = new byte[header.Length];
            bool result;
            using(Stream stream = content.GetStream())
            {
                stream.Read(actualHeader, 0, actualHeader.Length);
                // StructuralEqualityComparer compares the arrays element by element, because plain
                // Equals on arrays compares references.
                result = StructuralComparisons.StructuralEqualityComparer.Equals(actualHeader, header);
            }
            return result;
        }

        private static readonly byte[] ZipHeader = {0x50, 0x4B, 0x3, 0x4};
        private static readonly byte[] GzipHeader = {0x1f, 0x8b, 0x8};
    }
}
