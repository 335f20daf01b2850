namespace KE.API.TransportObjects
{
    /// <summary>
    /// The content of a transaction's document, inline, compressed and encrypted as it says.
    /// </summary>
    public class ExternDocumentContent
    {
        public byte[] Data { get; set; }

        public string ContentType { get; set; }

        public ExternCompressionEnum Compression { get; set; }

        public ExternEncryptionEnum Encryption { get; set; }
    }
}
