/*
 * Works out the encoding of XML bytes in two stages. An encoding named by a byte order mark is
 * accepted only when the checker can parse the content with it; otherwise all candidate encodings
 * are tested, and an answer is given only if exactly one parses. Null, empty, unparseable and
 * ambiguous content all yield null, and each outcome is logged.
 */
using System;
using System.Linq;
using System.Text;

using JetBrains.Annotations;

using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Encodings.Xml
{
    public class XmlContentEncodingDetector : IXmlContentEncodingDetector
    {
        public XmlContentEncodingDetector([NotNull] IUnicodeEncodingDetector unicodeEncodingDetector,
                                          [NotNull] IXmlContentEncodingChecker xmlContentEncodingChecker,
                                          [NotNull] IXmlContentPossibleEncodingsDetector xmlContentPossibleEncodingsDetector)
        {
            if(unicodeEncodingDetector == null)
                throw new ArgumentNullException("unicodeEncodingDetector");
            if(xmlContentEncodingChecker == null)
                throw new ArgumentNullException("xmlContentEncodingChecker");
            if(xmlContentPossibleEncodingsDetector == null)
                throw new ArgumentNullException("xmlContentPossibleEncodingsDetector");
            this.unicodeEncodingDetector = unicodeEncodingDetector;
            this.xmlContentEncodingChecker = xmlContentEncodingChecker;
            this.xmlContentPossibleEncodingsDetector = xmlContentPossibleEncodingsDetector;
        }

        public Encoding TryDetect(byte[] content)
        {
            if (content == null || content.Length == 0)
                return null;
            var unicodeEncoding = unicodeEncodingDetector.TryDetectUsingBOM(content);
            if (unicodeEncoding != null)
            {
                if (xmlContentEncodingChecker.HasEncoding(content, unicodeEncoding))
                {
                    log.Debug(string.Format("Encoding with code page '{0}' was detected using BOM", unicodeEncoding.CodePage));
                    return unicodeEncoding;
                }
                // A BOM that the content contradicts is logged but not fatal; detection falls
                // through to the candidate scan.
                log.Error("Content contains BOM, but content can not be read using BOM encoding");
            }
            else
                log.Debug("Content does not contain BOM");
            log.Debug("Trying to detect encoding using content reading");
            // Detect must return an array, possibly empty; its Length drives the three branches
            // below.
            var encodings = xmlContentPossibleEncodingsDetector.Detect(content);
            log.Debug("Next encodings were detected after content reading: [" + string.Join(", ", encodings.Select(x => x.CodePage)) + "]");
            if (encodings.Length == 0)
                log.Error("No one encoding was detected after content reading");
            // Only a single match counts as an answer: for example, content that parses under both
            // UTF-8 and the RussianEncodings candidate yields null after the error log below.
            if (encodings.Length == 1)
                return encodings[0];
            if (encodings.Length > 1)
                log.Error("Too many encodings were detected after content reading: [" + string.Join(", ", encodings.Select(x => x.CodePage)) + "]");
            return null;
        }

        private static readonly ILog log = LogManager.GetLogger("Core");

        private readonly IUnicodeEncodingDetector unicodeEncodingDetector;
        private readonly IXmlContentEncodingChecker xmlContentEncodingChecker;
        private readonly IXmlContentPossibleEncodingsDetector xmlContentPossibleEncodingsDetector;
    }
}
