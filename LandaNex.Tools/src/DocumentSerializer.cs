using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    /// <summary>
    /// XmlSerializer for TDocument in Encoding (UTF-8 unless a subclass sets another). With a log, every
    /// document read or written goes to it at debug level. Empty data reads as null.
    /// </summary>
    public class DocumentSerializer<TDocument> : IDocumentSerializer<TDocument>
    {
        public DocumentSerializer()
            : this(null)
        {
        }

        public DocumentSerializer(ILog log)
        {
            this.log = log;
        }

        /// <summary>
        /// Every document read is first checked against the schema xsdFileName that the factory
        /// finds; one that does not match throws XmlSchemaException naming documentDescription.
        /// </summary>
        public DocumentSerializer(string documentDescription, XmlSchemaValidator.IXmlSchemaValidatorFactory validatorFactory, string xsdFileName, ILog log)
            : this(log)
        {
            this.documentDescription = documentDescription;
            validator = new Lazy<XmlSchemaValidator.XmlSchemaValidator>(() => validatorFactory.Create(xsdFileName));
        }

        public Encoding Encoding { get; set; } = new UTF8Encoding(false);

        public byte[] Serialize(TDocument document)
        {
            if(document == null)
                throw new ArgumentNullException(nameof(document));
            using(var stream = new MemoryStream())
            {
                using(var writer = XmlWriter.Create(stream, new XmlWriterSettings {Encoding = Encoding, Indent = true}))
                    serializer.Serialize(writer, document);
                var bytes = stream.ToArray();
                log?.Debug(Encoding.GetString(bytes));
                return bytes;
            }
        }

        public TDocument DeSerialize(byte[] data, XmlElementEventHandler unknownElementEventHandler = null)
        {
            return DeSerialize(new MemoryData(data), unknownElementEventHandler);
        }

        public TDocument DeSerialize(IDataWithSize data, XmlElementEventHandler unknownElementEventHandler = null)
        {
            if(validator != null)
                using(var validated = data.GetStream())
                    validator.Value.Validate(validated, documentDescription);
            string text;
            using(var stream = data.GetStream())
            using(var reader = new StreamReader(stream, Encoding, true))
                text = reader.ReadToEnd();
            log?.Debug(text);
            if(text.Length == 0)
                return default(TDocument);
            if(unknownElementEventHandler != null)
                serializer.UnknownElement += unknownElementEventHandler;
            try
            {
                using(var textReader = new StringReader(text))
                    return (TDocument)serializer.Deserialize(textReader);
            }
            finally
            {
                if(unknownElementEventHandler != null)
                    serializer.UnknownElement -= unknownElementEventHandler;
            }
        }

        /// <summary>
        /// A document that cannot be read throws DocumentSerializerException with the message.
        /// </summary>
        public TDocument DeSerialize(IDataWithSize data, string exceptionMessage)
        {
            try
            {
                return DeSerialize(data);
            }
            catch(Exception exception) when(!(exception is DocumentSerializerException))
            {
                throw new DocumentSerializerException(exceptionMessage, exception);
            }
        }

        /// <summary>
        /// Null instead of an exception when the data is not such a document.
        /// </summary>
        public TDocument DeSerializeSafely(byte[] data)
        {
            try
            {
                return DeSerialize(data);
            }
            catch(Exception exception)
            {
                log?.Debug("Документ не прочитан", exception);
                return default(TDocument);
            }
        }

        private readonly ILog log;
        private readonly string documentDescription;
        private readonly Lazy<XmlSchemaValidator.XmlSchemaValidator> validator;
        private readonly XmlSerializer serializer = new XmlSerializer(typeof(TDocument));
    }
}
