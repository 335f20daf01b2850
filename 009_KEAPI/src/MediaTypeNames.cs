using System;
using System.Collections.Generic;

namespace KE.API
{
    /// <summary>
    /// Media types the Extern API takes for document content, chosen by the file's extension.
    /// </summary>
    public static class MediaTypeNames
    {
        public const string OctetStream = "application/octet-stream";

        /// <summary>
        /// A missing name or an unknown extension gives application/octet-stream.
        /// </summary>
        public static string GetAPIMediaTypesByFilename(string filename)
        {
            var dot = filename?.LastIndexOf('.') ?? -1;
            var extension = dot < 0 ? "" : filename.Substring(dot);
            return mediaTypesByExtension.TryGetValue(extension, out var mediaType) ? mediaType : OctetStream;
        }

        private static readonly IDictionary<string, string> mediaTypesByExtension =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                {
                    {".xml", "application/xml"},
                    {".txt", "text/plain"},
                    {".htm", "text/html"},
                    {".html", "text/html"},
                    {".pdf", "application/pdf"},
                    {".rtf", "text/rtf"},
                    {".doc", "application/msword"},
                    {".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document"},
                    {".xls", "application/vnd.ms-excel"},
                    {".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"},
                    {".jpg", "image/jpeg"},
                    {".jpeg", "image/jpeg"},
                    {".png", "image/png"},
                    {".tif", "image/tiff"},
                    {".tiff", "image/tiff"},
                };
    }
}
