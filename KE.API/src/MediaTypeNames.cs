using System;
using System.Collections.Generic;
using System.IO;

using JetBrains.Annotations;

namespace KE.API
{
    /// <summary>
    /// Media types of document files sent to the Extern API, guessed from the file extension.
    /// </summary>
    public static class MediaTypeNames
    {
        /// <summary>
        /// An unknown extension, no extension or a null name gives "application/octet-stream".
        /// </summary>
        [NotNull]
        public static string GetAPIMediaTypesByFilename([CanBeNull] string fileName)
        {
            var extension = string.IsNullOrEmpty(fileName) ? string.Empty : Path.GetExtension(fileName);
            return extensionToMediaType.TryGetValue(extension, out var mediaType) ? mediaType : OctetStream;
        }

        private const string OctetStream = "application/octet-stream";

        private static readonly IDictionary<string, string> extensionToMediaType = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                {".xml", "application/xml"},
                {".pdf", "application/pdf"},
                {".txt", "text/plain"},
                {".htm", "text/html"},
                {".html", "text/html"},
                {".rtf", "text/rtf"},
                {".doc", "application/msword"},
                {".xls", "application/vnd.ms-excel"},
            };
    }
}
