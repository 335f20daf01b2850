using KE.API.Tools.Http.Xml;

namespace KE.API.TransportObjects
{
    /// <summary>
    /// A signature of a transaction's document; its content is loaded by the link.
    /// </summary>
    public class ExternDocumentSignature
    {
        public ExternSignerEnum Signer { get; set; }

        public ExternEncryptionEnum Encryption { get; set; }

        public Link Data { get; set; }
    }
}
