/*
 * A signature tied to a package document by DocumentId, with its signer kind, encryption and raw
 * bytes.
 */
using System;

namespace KE.API.TransportObjects.TransportPackage
{
    /// <summary>
    /// A signature of one document of a transport package.
    /// </summary>
    public class ExternPackageSignature
    {
        public ExternPackageSignature()
        {
        }

        public ExternPackageSignature(Guid documentId, ExternSignerEnum type, ExternEncryptionEnum encryptionType, byte[] contentBytes)
        {
            DocumentId = documentId;
            Type = type;
            EncryptionType = encryptionType;
            // The array is stored by reference as given, and null is accepted.
            ContentBytes = contentBytes;
        }

        public Guid DocumentId { get; set; }

        public ExternSignerEnum Type { get; set; }

        public ExternEncryptionEnum EncryptionType { get; set; }

        public byte[] ContentBytes { get; set; }
    }
}
