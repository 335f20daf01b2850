/*
 * Reads the encoding named in an XML declaration, parsing the bytes with the supplied content
 * encoding through a reader from the injected factory. Null means no declaration, a missing or
 * blank encoding attribute, or any failure while reading or resolving the name; failures are
 * logged, never thrown.
 */
using System;
using System.Text;
using System.Xml;

using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools.IO.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Encodings.Xml
{
    public class XmlDeclarationEncodingGetter : IXmlDeclarationEncodingGetter
    {
        public XmlDeclarationEncodingGetter([NotNull] IXmlReaderWrapperFactory xmlReaderWrapperFactory)
        {
            if(xmlReaderWrapperFactory == null)
                throw new ArgumentNullException("xmlReaderWrapperFactory");
            this.xmlReaderWrapperFactory = xmlReaderWrapperFactory;
        }

        public Encoding TryGet(byte[] content, Encoding contentEncoding)
        {
            if(content == null)
                throw new ArgumentNullException("content");
            if(contentEncoding == null)
                throw new ArgumentNullException("contentEncoding");
            try
            {
                using (var reader = xmlReaderWrapperFactory.Create(content, contentEncoding))
                {
                    while (!reader.EOF)
                    {
                        if (!reader.Read())
                            continue;
                        // The loop returns at the first declaration node; if none appears, it
                        // reads on to the end of the document before returning null.
                        if (reader.NodeType != XmlNodeType.XmlDeclaration)
                            continue;
                        var encoding = reader.GetAttribute("encoding");
                        // Encoding.GetEncoding maps a name such as utf-8 to its encoding and
                        // throws on an unknown name, which the catch turns into null.
                        return string.IsNullOrWhiteSpace(encoding) ? null : Encoding.GetEncoding(encoding);
                    }
                    return null;
                }
            }
            catch (Exception e)
            {
                log.Error("Error while trying to get encoding from xml declaration", e);
                return null;
            }
        }

        private static readonly ILog log = LogManager.GetLogger("");

        private readonly IXmlReaderWrapperFactory xmlReaderWrapperFactory;
    }
}
