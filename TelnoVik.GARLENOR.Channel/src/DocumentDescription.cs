/*
 * Immutable description of one package document that refers to its content and signatures by file
 * name instead of carrying streams or bytes. It also holds the type, id, open and
 * compression/encryption flags and optional embedded XML data. Every value is fixed in the
 * constructor and exposed through a read-only property. Nothing is validated or derived, so nulls
 * passed in come straight back out. Signatures are SignatureDescription objects, which likewise
 * hold a role, subject type and file name.
 */
namespace TelnoVik.GARLENOR.Channel
{
    using System;
    using System.Xml;

    public class DocumentDescription
    {
        private readonly string type;
        private readonly Guid id;
        private readonly bool open;
        private readonly XmlElement data;
        private readonly string contentFilename;
        private readonly string contentType;
        private readonly bool compressed;
        private readonly bool encrypted;
        private readonly SignatureDescription[] signatures;
        private readonly string sourceFilename;

        /// <summary>
        /// Shorter form for documents without a known source file name; it forwards with
        /// sourceFilename set to null.
        /// </summary>
        public DocumentDescription(string type, Guid id, bool open, XmlElement data, string contentFilename,
                                   string contentType, bool compressed, bool encrypted, SignatureDescription[] signatures)
            : this(type, id, open, data, contentFilename, contentType, compressed, encrypted, signatures, null)
        {
        }

        public DocumentDescription(string type, Guid id, bool open, XmlElement data, string contentFilename,
                                   string contentType, bool compressed, bool encrypted, SignatureDescription[] signatures,
                                   string sourceFilename)
        {
            this.type = type;
            this.id = id;
            this.open = open;
            this.data = data;
            this.contentFilename = contentFilename;
            this.contentType = contentType;
            this.compressed = compressed;
            this.encrypted = encrypted;
            this.signatures = signatures;
            this.sourceFilename = sourceFilename;
        }

        public string Type
        {
            get { return type; }
        }

        public Guid Id
        {
            get { return id; }
        }

        public bool Open
        {
            get { return open; }
        }

        public XmlElement Data
        {
            get { return data; }
        }

        public string ContentFilename
        {
            get { return contentFilename; }
        }

        public string ContentType
        {
            get { return contentType; }
        }

        public bool Compressed
        {
            get { return compressed; }
        }

        public bool Encrypted
        {
            get { return encrypted; }
        }

        /// <summary>
        /// Returns the very array given to the constructor, so a caller that changes its elements
        /// changes what every other holder of this description sees.
        /// </summary>
        public SignatureDescription[] Signatures
        {
            get { return signatures; }
        }

        public string SourceFilename
        {
            get { return sourceFilename; }
        }
    }
}
