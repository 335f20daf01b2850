/*
 * Re-encodes XML data so its bytes match the encoding named in its declaration. The content is
 * read once and its actual encoding detected; when detection fails or the declaration already
 * names that encoding, the same data object is returned. Otherwise the bytes, without any leading
 * preamble, are converted to the declared encoding, or to UTF-8 if the declaration names none or
 * cannot be read.
 */
using System;
using System.Text;

using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Encodings.Xml
{
    public class XmlContentEncodingPatcher : IXmlContentEncodingPatcher
    {
        public XmlContentEncodingPatcher([NotNull] IXmlContentEncodingDetector xmlContentEncodingDetector,
                                         [NotNull] IXmlDeclarationEncodingGetter xmlDeclarationEncodingGetter)
        {
            if(xmlContentEncodingDetector == null)
                throw new ArgumentNullException("xmlContentEncodingDetector");
            if(xmlDeclarationEncodingGetter == null)
                throw new ArgumentNullException("xmlDeclarationEncodingGetter");
            this.xmlContentEncodingDetector = xmlContentEncodingDetector;
            this.xmlDeclarationEncodingGetter = xmlDeclarationEncodingGetter;
        }

        public IDataWithSize Patch(IDataWithSize data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            var content = data.ReadAllBytes();
            log.Debug("Trying to detect xml content encoding");
            var contentEncoding = xmlContentEncodingDetector.TryDetect(content);
            log.Debug(string.Format("Possible data content encoding is '{0}'", contentEncoding?.CodePage));
            if (contentEncoding == null)
                return data;
            log.Debug("Trying to parse xml declaration encoding");
            var xmlDeclarationEncoding = xmlDeclarationEncodingGetter.TryGet(content, contentEncoding);
            log.Debug(string.Format("XML declaration encoding is '{0}'", xmlDeclarationEncoding?.CodePage));
            // Equals(null) is false, so content with no declared encoding is converted to UTF-8
            // even when it is already UTF-8, which only drops a preamble.
            if (contentEncoding.Equals(xmlDeclarationEncoding))
                return data;
            var encodingToBeConvertedTo = xmlDeclarationEncoding ?? Encoding.UTF8;
            log.Debug(string.Format("Starting to convert xml content from '{0}' to '{1}' encoding", contentEncoding.CodePage, encodingToBeConvertedTo.CodePage));
            var startIndex = content.StartsWith(contentEncoding.GetPreamble()) ? contentEncoding.GetPreamble().Length : 0;
            // Example: bytes detected as the RussianEncodings encoding, with a declaration naming
            // UTF-8, are converted to UTF-8; for UTF-8 input with a BOM, startIndex is 3, so the
            // mark is dropped, and Convert writes no new one.
            return Encoding.Convert(contentEncoding, encodingToBeConvertedTo, content, startIndex, content.Length - startIndex).ToDataWithSize();
        }

        private static readonly ILog log = LogManager.GetLogger("Core");

        private readonly IXmlContentEncodingDetector xmlContentEncodingDetector;
        private readonly IXmlDeclarationEncodingGetter xmlDeclarationEncodingGetter;
    }
}
