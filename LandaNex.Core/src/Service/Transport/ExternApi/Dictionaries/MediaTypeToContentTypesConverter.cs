/*
 * Converts between MIME media-type strings and the local ContentType enum, matching strings
 * through a comparer that ignores case and parameter spacing. When a content type has no useful
 * media type, the media type is derived from the file name instead.
 */
using System;
using System.Collections.Generic;
using KE.API;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries
{
    public class MediaTypeToContentTypesConverter : ValuesConverter<string, ContentType?>, IMediaTypeToContentTypesConverter
    {
        public MediaTypeToContentTypesConverter() : base(dictionary)
        {
        }

        public string GetMediaTypeName(ContentType contentType, string fileName)
        {
            // This is a reverse lookup from enum to string. Unknown maps to
            // "application/octet-stream", which counts as no answer and sends the call to the
            // file-name lookup. For example, (Unknown, "a.pdf") goes to
            // GetAPIMediaTypesByFilename("a.pdf"), while (Pdf, "a.doc") returns "application/pdf".
            string mediaType = FindT1(contentType);
            if (!string.IsNullOrEmpty(mediaType) && mediaType != "application/octet-stream")
                return mediaType;

            return MediaTypeNames.GetAPIMediaTypesByFilename(fileName);
        }

        public ContentType GetContentType(string mediaTypeName)
        {
            var contentType = FindT2(mediaTypeName);
            // The dictionary's value type is nullable, so a null result from FindT2 becomes
            // ContentType.Unknown here instead of reaching the caller.
            return contentType ?? ContentType.Unknown;
        }

        private static readonly IDictionary<string, ContentType?> dictionary = 
            new Dictionary<string, ContentType?>(new SpaceIgnoreComparer()) 
            {
                    {"application/xml", ContentType.Xml},
                    {"text/plain; charset=866", ContentType.Plain866},
                    {"text/plain; charset=1251", ContentType.Plain1251},
                    {"text/html", ContentType.Html},
                    {"application/pdf", ContentType.Pdf},
                    {"text/rtf", ContentType.Rtf},
                    {"application/msword", ContentType.Doc},
                    {"application/vnd.ms-excel", ContentType.Xls},
                    {"application/octet-stream", ContentType.Unknown}
            };

        private class SpaceIgnoreComparer : IEqualityComparer<string>
        {
            public bool Equals(string x, string y)
            {
                return string.Equals(FormatMimeType(x), FormatMimeType(y), StringComparison.InvariantCultureIgnoreCase);
            }

            public int GetHashCode(string str)
            {
                // Null and empty strings share hash 0 and never go through the parser.
                if (string.IsNullOrEmpty(str))
                {
                    return 0;
                }
                return FormatMimeType(str).GetHashCode();
            }

            private string FormatMimeType(string mimeType)
            {
                try
                {
                    // Parsing and re-rendering through System.Net.Mime.ContentType puts every
                    // string into one layout, so "TEXT/PLAIN;charset=1251" matches the key
                    // "text/plain; charset=1251".
                    return new System.Net.Mime.ContentType(mimeType).ToString().ToLowerInvariant();
                }
                catch(Exception)
                {
                    // Strings the parser rejects are still compared, lowercased as given.
                    return mimeType.ToLowerInvariant();
                }
            }
        }
    }
}
