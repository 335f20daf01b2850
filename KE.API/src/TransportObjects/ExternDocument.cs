using System.Collections.Generic;

namespace KE.API.TransportObjects
{
    /// <summary>
    /// A document of a transaction: its type, file name, content and signatures.
    /// </summary>
    public class ExternDocument
    {
        public ExternUuid Id { get; set; }

        public string Type { get; set; }

        public string Filename { get; set; }

        public ExternDocumentContent Content { get; set; }

        public List<ExternSignature> Signatures { get; set; } = new List<ExternSignature>();
    }
}
