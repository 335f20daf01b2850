/*
 * Builds IFileDocumentProxy arrays from parallel sequences of file contents and file names,
 * pairing them by position. Contents arrive either as raw bytes or as Base64 strings that may also
 * be zip-compressed. The string overload decodes them and then hands off to the byte overload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelnoVik.GARLENOR.Channel.Compression;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Tool
{
    internal static class FileDocumentProxiesFactory
    {
        [NotNull]
        public static IFileDocumentProxy[] Create([NotNull] IEnumerable<byte[]> contents, [NotNull] IEnumerable<string> fileNames)
        {
            // Both sequences are counted up front, which enumerates each; unequal counts throw
            // ArgumentException before any proxy is built.
            if (contents.Count() != fileNames.Count())
                throw new ArgumentException("Не совпадает количество элементов в contents и fileNames.");
            // Only the file name part is kept, so dir\sub\a.xml becomes a.xml; the list lets each
            // content look up its name by index.
            List<string> fileNamesList = fileNames.Select(Path.GetFileName).ToList();
            return contents.Select((content, i) => DocumentProxyFactory.Create(content, fileNamesList[i])).ToArray();
        }

        [NotNull]
        public static IFileDocumentProxy[] Create([NotNull] IEnumerable<string> base64Contents, [NotNull] IEnumerable<string> fileNames, bool contentCompressed)
        {
            if (base64Contents.Count() != fileNames.Count())
                throw new ArgumentException("Не совпадает количество элементов в contents и fileNames.");
            // ToList decodes every string once before pairing; the byte overload then repeats the
            // count check.
            return Create(
                base64Contents
                    .Select(base64Content => GetFileContent(base64Content, contentCompressed))
                    .ToList(),
                fileNames);
        }

        internal static byte[] GetFileContent(string base64Content, bool contentCompressed)
        {
            byte[] bytesContent = GetByteArrayFromBase64(base64Content);
            return contentCompressed ? GetDecompressedContent(bytesContent) : bytesContent;
        }

        internal static byte[] GetDecompressedContent(byte[] contentBytes)
        {
            using(var stream = new MemoryStream(contentBytes))
            using(var decompressedStream = new ZipDecompressingStream(stream))
                return decompressedStream.TailToArray();
        }

        private static byte[] GetByteArrayFromBase64(string base64String)
        {
            try
            {
                return Convert.FromBase64String(base64String);
            }
            catch (FormatException)
            {
                // Invalid Base64 surfaces as IntegrationApplicationException instead of
                // FormatException; a null string is not caught here.
                throw new IntegrationApplicationException("Содержимое не является Base64-строкой");
            }
        }
    }
}
