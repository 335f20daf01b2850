/*
 * Wraps a forward-only XmlReader over a stream that is decoded with an encoding the caller
 * chooses. Read, GetAttribute, NodeType and EOF pass straight through to the reader. Dispose
 * releases the stream, the StreamReader and the XmlReader that this wrapper holds.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.IO.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Tools.IO.Xml
{
    public class XmlReaderWrapper : IXmlReaderWrapper
    {
        public void Dispose()
        {
            // The wrapper takes ownership of the passed stream and disposes it first, before the
            // readers built on it.
            contentStream?.Dispose();

            streamReader?.Dispose();

            xmlReader?.Dispose();
        }

        public bool Read()
        {
            return xmlReader.Read();
        }

        public string GetAttribute(string name)
        {
            return xmlReader.GetAttribute(name);
        }

        public XmlNodeType NodeType => xmlReader.NodeType;
        public bool EOF => xmlReader.EOF;

        public XmlReaderWrapper([NotNull] Stream stream, [NotNull] Encoding encoding)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            if (encoding == null)
                throw new ArgumentNullException(nameof(encoding));

            contentStream = stream;
            // Passing false turns off byte-order-mark detection, so the given encoding is used
            // even if the stream begins with a BOM for another encoding.
            streamReader = new StreamReader(contentStream, encoding, false);
            xmlReader = XmlReader.Create(streamReader);
        }

        private readonly Stream contentStream;
        private readonly StreamReader streamReader;
        private readonly XmlReader xmlReader;
    }
}
