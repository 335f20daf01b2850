using System.Collections.Generic;

namespace KE.API.TransportObjects
{
    /// <summary>
    /// A document of a transaction: its type, file name, content (by link) and signatures.
    /// </summary>
    public class ExternDocument
    {
        public ExternUrn Id { get; set; }

        public string Type { get; set; }

        public string Filename { get; set; }

        public ExternDocumentContent Content { get; set; }

        public List<ExternDocumentSignature> Signatures { get; set; } = new List<ExternDocumentSignature>();
    }
}
