using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API.Tools.Http
{
    /// <summary>
    /// XmlSerializer for T in the given Encoding (UTF-8 unless a subclass sets another). With a log, every
    /// document read or written goes to it at debug level.
    /// </summary>
    public class DocumentSerializer<T> : IDocumentSerializer<T>
    {
        public DocumentSerializer()
            : this(null)
        {
        }

        public DocumentSerializer(ILog log)
        {
            this.log = log;
        }

        public Encoding Encoding { get; set; } = new UTF8Encoding(false);

        public byte[] Serialize(T document)
        {
            using(var stream = new MemoryStream())
            {
                using(var writer = XmlWriter.Create(stream, new XmlWriterSettings {Encoding = Encoding, Indent = true}))
                    serializer.Serialize(writer, document);
                var bytes = stream.ToArray();
                log?.Debug(Encoding.GetString(bytes));
                return bytes;
            }
        }

        public T DeSerialize(IData data, Encoding encoding = null)
        {
            using(var stream = data.GetStream())
            using(var reader = new StreamReader(stream, encoding ?? Encoding, true))
            {
                var text = reader.ReadToEnd();
                log?.Debug(text);
                if(text.Length == 0)
                    return default(T);
                using(var textReader = new StringReader(text))
                    return (T)serializer.Deserialize(textReader);
            }
        }

        public T DeSerialize(byte[] data, Encoding encoding = null)
        {
            return DeSerialize(new MemoryData(data), encoding);
        }

        private readonly ILog log;
        private readonly XmlSerializer serializer = new XmlSerializer(typeof(T));
    }
}
