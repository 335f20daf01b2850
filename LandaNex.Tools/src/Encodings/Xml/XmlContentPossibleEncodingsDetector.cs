/*
 * Lists every encoding under which the injected checker can parse the content, testing the
 * RussianEncodings candidate, then UTF-8, UTF-16 little-endian and UTF-16 big-endian in that
 * order; the result may be empty or hold several entries.
 */
using System;
using System.Linq;
using System.Text;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Encodings.Xml
{
    public class XmlContentPossibleEncodingsDetector : IXmlContentPossibleEncodingsDetector
    {
        public XmlContentPossibleEncodingsDetector([NotNull] IXmlContentEncodingChecker xmlContentEncodingChecker)
        {
            if(xmlContentEncodingChecker == null)
                throw new ArgumentNullException("xmlContentEncodingChecker");
            this.xmlContentEncodingChecker = xmlContentEncodingChecker;
        }

        public Encoding[] Detect(byte[] content)
        {
            if (content == null)
                throw new ArgumentNullException("content");
            // Each candidate costs a full parse, so each call makes four; the array keeps the
            // candidate order.
            return nonUnicodeEncodings.Concat(unicodeEncodings).Where(encoding => xmlContentEncodingChecker.HasEncoding(content, encoding)).ToArray();
        }

        private readonly IXmlContentEncodingChecker xmlContentEncodingChecker;
        private readonly Encoding[] nonUnicodeEncodings = {RussianEncodings.Enc1251};
        private readonly Encoding[] unicodeEncodings =
            {
                Encoding.UTF8,
                Encoding.Unicode,
                Encoding.BigEndianUnicode
            };
    }
}
