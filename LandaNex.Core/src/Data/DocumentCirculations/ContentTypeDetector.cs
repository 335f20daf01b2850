/*
 * Checks raw bytes against candidate content types and can answer yes only for XML and the two
 * Russian plain-text encodings. GetContentType and IsXml both go through IsContentType. The
 * plain-text checks share one encoding detector, which the instance creates on first need and then
 * reuses.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Formatters;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class ContentTypeDetector
    {
        [CanBeNull]
        private RussiansEncodingsDetector encodingsDetector;

        public ContentType GetContentType([NotNull] byte[] content, [NotNull] params ContentType[] probablyTypes)
        {
            if(content == null)
                throw new ArgumentNullException("content");
            if(probablyTypes == null)
                throw new ArgumentNullException("probablyTypes");
            // Candidates are tried in the given order and the first match wins, so the caller's
            // order decides the result when more than one could match. An empty list yields
            // Unknown.
            foreach(var contentType in probablyTypes)
            {
                if(IsContentType(contentType, content))
                    return contentType;
            }
            return ContentType.Unknown;
        }

        public bool IsXml([NotNull] byte[] content)
        {
            if(content == null)
                throw new ArgumentNullException("content");
            return IsContentType(ContentType.Xml, content);
        }

        public bool IsContentType(ContentType contentType, [NotNull] byte[] content)
        {
            if(content == null)
                throw new ArgumentNullException("content");
            // Only Xml, Plain1251 and Plain866 can return true; every other type, PlainUTF8
            // included, returns false whatever the bytes are.
            switch(contentType)
            {
                case ContentType.Xml:
                    return XmlFormatter.Check(new MemoryStream(content, false));
                case ContentType.Plain1251:
                    // The content counts as Plain1251 only when the detector's single guess equals
                    // Enc1251, so one call can never match both plain-text types.
                    return Equals(EncodingsDetector.DetectEncoding(content), RussianEncodings.Enc1251);
                case ContentType.Plain866:
                    return Equals(EncodingsDetector.DetectEncoding(content), RussianEncodings.Enc866);
                default:
                    return false;
            }
        }

        private RussiansEncodingsDetector EncodingsDetector
        {
            // Created on first use, so callers that only test for XML never build the detector.
            get { return encodingsDetector ?? (encodingsDetector = new RussiansEncodingsDetector()); }
        }
    }
}
