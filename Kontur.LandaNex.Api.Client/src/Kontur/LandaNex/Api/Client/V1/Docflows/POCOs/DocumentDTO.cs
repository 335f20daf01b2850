using System;

namespace Kontur.LandaNex.Api.Client.V1.Docflows.POCOs
{
    /// <summary>
    /// A document of a transaction: its content inline (ContentData) or on the drive (ContentUri).
    /// </summary>
    public class DocumentDTO
    {
        public Guid Id { get; set; }

        public string Type { get; set; }

        public string Filename { get; set; }

        public string ContentType { get; set; }

        public string EncryptionType { get; set; }

        public string CompressionType { get; set; }

        public byte[] ContentData { get; set; }

        public Uri ContentUri { get; set; }

        public Uri DecryptedContentUri { get; set; }

        public SignatureDTO[] Signatures { get; set; }

        public DocumentDescriptionDTO DocumentDescription { get; set; }
    }
}
