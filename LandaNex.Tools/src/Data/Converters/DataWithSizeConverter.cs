/*
 * Converts between IDataWithSize and streams, XML documents, strings and byte arrays. Inbound
 * conversions write into a DataBuilder's writable stream, close it through using, and only then
 * call GetData. Outbound conversions open a fresh stream from the data and dispose it after
 * reading. Every method rejects null arguments with ArgumentNullException.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
namespace TelnoVik.GARLENOR.LandaNex.Tools.Data.Converters
{
    public class DataWithSizeConverter : IDataWithSizeConverter
    {
        public IDataWithSize GetFrom(Stream stream)
        {
            if(stream == null) throw new ArgumentNullException("stream");
            var builder = new DataBuilder();
            // Only the builder's stream is disposed here; the caller's source stream is left open.
            using(var writableStream = builder.GetWritableStream())
                stream.CopyTailTo(writableStream);
            return builder.GetData();
        }

        public IDataWithSize GetFrom(XmlDocument xmlDocument)
        {
            if(xmlDocument == null) throw new ArgumentNullException("xmlDocument");
            var builder = new DataBuilder();
            using(var writableStream = builder.GetWritableStream())
                xmlDocument.Save(writableStream);
            return builder.GetData();
        }

        public XmlDocument ToXmlDocument(IDataWithSize data)
        {
            if(data == null) throw new ArgumentNullException("data");
            // PreserveWhitespace keeps whitespace-only text nodes as loaded instead of discarding
            // them.
            var xmlContent = new XmlDocument {PreserveWhitespace = true};
            using(var stream = data.GetStream())
                xmlContent.Load(stream);
            return xmlContent;
        }

        public string ToString(IDataWithSize data, Encoding encoding)
        {
            if(data == null) throw new ArgumentNullException("data");
            if(encoding == null) throw new ArgumentNullException("encoding");
            // Passing false for byte-order-mark detection keeps the given encoding in use, even
            // when the bytes start with another encoding's byte-order mark.
            using(var stream = data.GetStream())
            using(var streamReader = new StreamReader(stream, encoding, false))
                return streamReader.ReadToEnd();
        }

        public IDataWithSize ToDataWithSize(string content, Encoding encoding)
        {
            if(content == null) throw new ArgumentNullException("content");
            if(encoding == null) throw new ArgumentNullException("encoding");
            // Encoding.GetBytes writes no byte-order mark, so the result holds only the encoded
            // characters.
            return new MemoryData(encoding.GetBytes(content));
        }

        public IDataWithSize ToDataWithSize(byte[] content)
        {
            if(content == null) throw new ArgumentNullException("content");
            return content.ToDataWithSize();
        }
    }
}
