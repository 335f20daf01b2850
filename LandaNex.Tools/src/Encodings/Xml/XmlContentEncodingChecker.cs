/*
 * Tests whether bytes parse as XML under a given encoding by reading them to the end with a reader
 * from the injected factory: reaching EOF gives true, an XmlException gives false, and other
 * exceptions propagate.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.IO.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Encodings.Xml
{
    public class XmlContentEncodingChecker : IXmlContentEncodingChecker
    {
        public XmlContentEncodingChecker([NotNull] IXmlReaderWrapperFactory xmlReaderWrapperFactory)
        {
            if(xmlReaderWrapperFactory == null)
                throw new ArgumentNullException("xmlReaderWrapperFactory");
            this.xmlReaderWrapperFactory = xmlReaderWrapperFactory;
        }

        public bool HasEncoding(byte[] content, Encoding encoding)
        {
            if (content == null)
                throw new ArgumentNullException("content");
            if (encoding == null)
                throw new ArgumentNullException("encoding");
            try
            {
                using (var reader = xmlReaderWrapperFactory.Create(content, encoding))
                {
                    // The whole document is read because decoding or well-formedness errors can
                    // surface at any node, not only near the start.
                    while (!reader.EOF)
                        reader.Read();
                    return true;
                }
            }
            catch (XmlException)
            {
                return false;
            }
        }

        private readonly IXmlReaderWrapperFactory xmlReaderWrapperFactory;
    }
}
