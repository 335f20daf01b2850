/*
 * Wraps a serialized Package for transport between a sender and a recipient. Create serializes the
 * package into zip bytes, signs those plain bytes and encrypts them, keeping the encrypted bytes
 * and the signature separately. GetDecryptedVerifiedContent reverses this by decrypting and then
 * passing the plain bytes and the signature to the verifier. GetPackage adds deserialization on
 * top of that.
 */
using System;
using System.IO;

using TelnoVik.GARLENOR.Channel.Compression;

namespace TelnoVik.GARLENOR.Channel.Format4
{
	public class TransportPackage
	{
		/// <summary>
		/// Unlike Create, the constructor checks no argument for null.
		/// </summary>
		public TransportPackage(string senderId, string recipientId, string type, byte[] encryptedContent, byte[] signature)
		{
			this.senderId = senderId;
			this.recipientId = recipientId;
			this.type = type;
			this.encryptedContent = encryptedContent;
			this.signature = signature;
		}

		public string SenderId { get { return senderId; } }
		public string RecipientId { get { return recipientId; } }
		public string Type { get { return type; } }
		public byte[] EncryptedContent { get { return encryptedContent; } }
		public byte[] Signature { get { return signature; } }

		public static TransportPackage Create(Package package, string senderId, string recipientId, string type, ISigner signer, IEncrypter encrypter)
		{
			if(package == null)
				throw new ArgumentNullException("package");
			if(senderId == null)
				throw new ArgumentNullException("senderId");
			if(recipientId == null)
				throw new ArgumentNullException("recipientId");
			if(type == null)
				throw new ArgumentNullException("type");
			if(signer == null)
				throw new ArgumentNullException("signer");
			if(encrypter == null)
				throw new ArgumentNullException("encrypter");

			var packageSerializer = new PackageSerializer();
			Stream serializedPackageStream = packageSerializer.Serialize(package);
			byte[] serializedPackageBytes = StreamConverter.ToArray(serializedPackageStream);

			// Signing and encryption both take the unencrypted serialized bytes, so the signature
			// covers the plain package rather than the ciphertext.
			byte[] signature = signer.SignData(serializedPackageBytes);
			byte[] encryptedPackage = encrypter.Encrypt(serializedPackageBytes);

			return new TransportPackage(senderId, recipientId, type, encryptedPackage, signature);
		}

		public Package GetPackage(ISignatureVerifier signatureVerifier, IDecrypter decrypter)
		{
			var packageDeserializer = new PackageDeserializer();
			return
				packageDeserializer.Deserialize(
					new MemoryStream(
						GetDecryptedVerifiedContent(signatureVerifier, decrypter)));
		}

		public byte[] GetDecryptedVerifiedContent(ISignatureVerifier signatureVerifier, IDecrypter decrypter)
		{
			if(signatureVerifier == null)
				throw new ArgumentNullException("signatureVerifier");
			if(decrypter == null)
				throw new ArgumentNullException("decrypter");

			// Decryption has to come first because the signature was made over the plain bytes.
			byte[] packageBytes = decrypter.Decrypt(encryptedContent);
			signatureVerifier.VerifySignatures(packageBytes, signature);
			// The bytes are returned after the verifier call; what happens on a bad signature is
			// left to the verifier.
			return packageBytes;
		}

		private readonly string senderId;
		private readonly string recipientId;
		private readonly string type;
		private readonly byte[] encryptedContent;
		private readonly byte[] signature;
	}
}
