/*
 * Pretty-prints XML by copying nodes from an XmlReader into an XmlTextWriter indented with one tab
 * per level. A parse failure becomes a FormatException, which SelectiveFormatter treats as a cue
 * to try its next formatter. The static Check reads a stream to its end to tell whether it parses
 * as XML.
 */
using System;
using System.IO;
using System.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Formatters
{
    public class XmlFormatter : IXmlFormatter, ITextFormatter
    {
        #region IXmlFormatter Members
        public string Format(Stream content)
        {
            var s = FormatXml(content);
            // FormatXml returns an empty string on XmlException, and any empty result is reported
            // as a format failure.
            if(s.Length == 0)
                throw new FormatException("Не удалось отформатировать XML-документ.");

            return s;
        }

        #endregion

        public static bool Check(Stream content)
        {
            try
            {
                // With no resolver, external references are not fetched; the stream is left
                // wherever reading stopped, not rewound.
                var reader = new XmlTextReader(content) {XmlResolver = null};
                while(!reader.EOF)
                    reader.Read();

                return true;
            }
            catch(XmlException)
            {
                return false;
            }
        }

        private static string FormatXml(Stream content)
        {
            var stream = new StringWriter();
            var readerSettings = new XmlReaderSettings
            {
                ProhibitDtd = false,
                XmlResolver = null,
                IgnoreWhitespace = true,
            };
            var reader = XmlReader.Create(content, readerSettings);

            using(var formatter = new XmlTextWriter(stream))
            {
                formatter.Indentation = 1;
                formatter.IndentChar = '\t';
                formatter.Formatting = Formatting.Indented;
                try
                {
                    while(!reader.EOF)
                        formatter.WriteNode(reader, true);
                }
                catch(XmlException)
                {
                    // Returning inside the using still disposes the writer, and any partial output
                    // is discarded.
                    return string.Empty;
                }
            }
            return stream.ToString();
        }
    }
}
