using KE.API.Tools.Http.Xml;

namespace KE.API.TransportObjects
{
    /// <summary>
    /// The content of a transaction's document: where to load it from (Data) and how it is packed.
    /// </summary>
    public class ExternDocumentContent
    {
        public Link Data { get; set; }

        public string ContentType { get; set; }

        public ExternCompressionEnum Compression { get; set; }

        public ExternEncryptionEnum Encryption { get; set; }
    }
}
