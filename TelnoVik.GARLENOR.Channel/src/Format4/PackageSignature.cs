/*
 * Immutable record of one signature: the id of the document it signs, its type, its encryption and
 * its raw bytes. The document id is not checked against any document. The byte array is kept by
 * reference, so later changes the caller makes to it are visible here.
 */
using System;

namespace TelnoVik.GARLENOR.Channel.Format4
{
	public class PackageSignature
	{
		public PackageSignature(Guid documentId, string type, EncryptionType encryptionType, byte[] contentBytes)
		{
			if(type == null)
				throw new ArgumentNullException("type");
			if(contentBytes == null)
				throw new ArgumentNullException("contentBytes");

			this.documentId = documentId;
			this.type = type;
			this.encryptionType = encryptionType;
			this.contentBytes = contentBytes;
		}

		public Guid DocumentId { get { return documentId; } }
		public string Type { get { return type; } }
		public EncryptionType EncryptionType { get { return encryptionType; } }
		public byte[] ContentBytes { get { return contentBytes; } }

		private readonly Guid documentId;
		private readonly string type;
		private readonly EncryptionType encryptionType;
		private readonly byte[] contentBytes;
	}
}
