/*
 * Serves as every crypto interface the channel asks for, and the overloads that take subjects
 * ignore them. Xor is its own inverse, so Encrypt and Decrypt give the same result and either
 * undoes the other. VerifySignatures recomputes the hash and throws InvalidOperationException on
 * any mismatch.
 */
using System;
using System.Linq;
using System.Security.Cryptography;

using TelnoVik.GARLENOR.Channel;

namespace ChannelTests
{
	/// <summary>
	/// Test double: "encrypts" by xor and signs with a SHA-1 hash, so what each side did shows up.
	/// </summary>
	internal class FakeCrypto : ISubjectEncrypter, ISubjectDecrypter, ISubjectSigner, IEncrypter, IDecrypter, ISigner, ISignatureVerifier
	{
		public byte[] Encrypt(byte[] content, params Subject[] recipients) { return Xor(content); }
		public byte[] Decrypt(byte[] encryptedContent, Subject recipient) { return Xor(encryptedContent); }
		public byte[] SignData(byte[] content, Subject signer) { return SignData(content); }
		public byte[] Encrypt(byte[] content) { return Xor(content); }
		public byte[] Decrypt(byte[] encryptedContent) { return Xor(encryptedContent); }
		public byte[] SignData(byte[] content) { return SHA1.Create().ComputeHash(content); }

		public void VerifySignatures(byte[] content, byte[] signatures)
		{
			// Compared byte by byte, so any difference in length or content throws.
			if(!SignData(content).SequenceEqual(signatures))
				throw new InvalidOperationException("bad signature");
		}

		/// <summary>
		/// x ^ k ^ k equals x, so applying this twice restores the input; a zero byte becomes 0x5A
		/// and then zero again.
		/// </summary>
		private static byte[] Xor(byte[] content) { return content.Select(b => (byte)(b ^ 0x5A)).ToArray(); }
	}
}
