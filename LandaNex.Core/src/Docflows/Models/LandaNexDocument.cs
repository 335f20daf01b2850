/*
 * Describes one document: its type, file name and content type, its encryption and compression
 * identifier strings, content given as bytes or by URI, a description and its signatures.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models
{
    public class LandaNexDocument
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
        public LandaNexDocumentDescription Description { get; set; }
        public LandaNexSignature[] Signatures { get; set; }
    }
}
