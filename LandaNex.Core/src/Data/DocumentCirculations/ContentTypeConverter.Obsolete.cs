/*
 * Maps between ContentType, the DocumentContentTypes values, file extensions and short type
 * strings, each through a fixed list of cases. GetContentTypeFromFilename takes the extension,
 * strips its dot and passes it to GetContentTypeFromFileExtension, while FindExtension maps in the
 * other direction. The lists do not mirror each other, so a round trip can change the type:
 * PlainUTF8 gives "txt" from FindExtension, and "txt" comes back as Plain1251.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    [Obsolete("use TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentTypeConverter")]
    public static class ContentTypeConverter
    {
        /// <summary>
        /// PlainUTF8 and Unknown have no case here, so both fall through to the default and give
        /// DocumentContentTypes.Unknown.
        /// </summary>
        public static DocumentContentType ToDocumentContentType(ContentType contentType)
        {
            switch(contentType)
            {
                case ContentType.Html:
                    return DocumentContentTypes.Html;
                case ContentType.Plain1251:
                    return DocumentContentTypes.Plain1251;
                case ContentType.Plain866:
                    return DocumentContentTypes.Plain866;
                case ContentType.Xml:
                    return DocumentContentTypes.Xml;
                case ContentType.Doc:
                    return DocumentContentTypes.Doc;
                case ContentType.Pdf:
                    return DocumentContentTypes.Pdf;
                case ContentType.Rtf:
                    return DocumentContentTypes.Rtf;
                case ContentType.Xls:
                    return DocumentContentTypes.Xls;
                default:
                    return DocumentContentTypes.Unknown;
            }
        }

        public static ContentType GetContentTypeFromFilename(string filename)
        {
            var extension = Path.GetExtension(filename);
            // Path.GetExtension keeps the leading dot, so "Report.DOCX" gives ".DOCX". That is
            // trimmed to "DOCX", which the callee lowers to "docx" and maps to Doc. A name with no
            // extension passes an empty string and ends as Unknown.
            return GetContentTypeFromFileExtension(!string.IsNullOrEmpty(extension) ? extension.TrimStart('.') : string.Empty);
        }

        public static ContentType GetContentTypeFromString([NotNull] string @string)
        {
            if(@string == null)
                throw new ArgumentNullException("@string");
            // Matching ignores case, so "MS-Word" lowers to "ms-word" and maps to Doc. Several
            // spellings share one type, such as "xls" and "ms-excel" for Xls. Any string not
            // listed, including "txt", gives Unknown.
            var lowerString = @string.ToLower();
            if(lowerString == "plainutf8")
                return ContentType.PlainUTF8;
            if(lowerString == "xml" ||
               lowerString == "application/xml")
                return ContentType.Xml;
            if(lowerString == "html")
                return ContentType.Html;
            if(lowerString == "plain1251")
                return ContentType.Plain1251;
            if(lowerString == "plain866")
                return ContentType.Plain866;
            if(lowerString == "doc")
                return ContentType.Doc;
            if (lowerString == "ms-word")
                return ContentType.Doc;
            if(lowerString == "rtf")
                return ContentType.Rtf;
            if (lowerString == "xls" || lowerString == "ms-excel")
                return ContentType.Xls;
            if(lowerString == "pdf")
                return ContentType.Pdf;
            return ContentType.Unknown;
        }

        /// <summary>
        /// Returns null for Unknown and for any value without a case. The three plain-text types
        /// all share "txt", so the extension alone cannot tell which encoding was meant.
        /// </summary>
        [CanBeNull]
        public static string FindExtension(ContentType contentType)
        {
            switch (contentType)
            {
                case ContentType.Html:
                    return "html";
                case ContentType.Doc:
                    return "doc";
                case ContentType.Rtf:
                    return "rtf";
                case ContentType.Pdf:
                    return "pdf";
                case ContentType.Xls:
                    return "xls";
                case ContentType.PlainUTF8:
                    return "txt";
                case ContentType.Plain1251:
                    return "txt";
                case ContentType.Plain866:
                    return "txt";
                case ContentType.Xml:
                    return "xml";
                default:
                    return null;
            }
        }

        public static ContentType GetContentTypeFromFileExtension([NotNull] string @extension)
        {
            if(@extension == null)
                throw new ArgumentNullException("extension");
            // Extensions are compared without the dot and ignoring case. "txt" always maps to
            // Plain1251, never to Plain866 or PlainUTF8, and "docx" and "xlsx" fold into Doc and
            // Xls.
            var lowerString = @extension.ToLower();
            if(lowerString == "xml")
                return ContentType.Xml;
            if(lowerString == "html" || lowerString == "htm")
                return ContentType.Html;
            if(lowerString == "txt")
                return ContentType.Plain1251;
            if(lowerString == "doc" || lowerString == "docx")
                return ContentType.Doc;
            if(lowerString == "rtf")
                return ContentType.Rtf;
            if (lowerString == "xls" || lowerString == "xlsx")
                return ContentType.Xls;
            if(lowerString == "pdf")
                return ContentType.Pdf;
            return ContentType.Unknown;
        }
    }
}
