/*
 * Wraps an inner CryptoApi Crypt built with CryptoProGost2012 parameters and converts every byte
 * array crossing it. Plain content arrives as code page 1251 text and goes inward as UTF-16.
 * Binary results leave as Base64 text in 1251 bytes, and Base64 input is decoded before going
 * inward. Decrypted UTF-16 output is turned back into 1251 bytes.
 */
using System;

using TelnoVik.GARLENOR.Cryptography.CryptoApi;

namespace TelnoVik.GARLENOR.Cryptography.Capicom
{
	public partial class Crypt : MarshalByRefObject
	{
		public Crypt()
		{
			crypt = new TelnoVik.GARLENOR.Cryptography.CryptoApi.Crypt(CryptParameters.CryptoProGost2012);
		}
		
		public byte[] Encrypt(byte[] content, params TelnoVik.GARLENOR.Cryptography.Certificate[] recipientsCertificates)
		{
			if (content == null) throw new ArgumentNullException("content");
			// Example: the 1251 byte 0x41 becomes the UTF-16 bytes 0x41 0x00 before encryption,
			// and the encrypted result comes back as Base64 text.
			return EncodeAfterCrypting(crypt.Encrypt(EncodeBeforeCrypting(content), recipientsCertificates));
		}
		
		public byte[] Decrypt(byte[] encryptedContent, TelnoVik.GARLENOR.Cryptography.Certificate recipientCertificate)
		{
			if (encryptedContent == null) throw new ArgumentNullException("encryptedContent");
			// Reverses Encrypt: Base64 text comes in, and the decrypted UTF-16 bytes are narrowed
			// back to code page 1251 text.
			return EncodeAfterDecrypting(crypt.Decrypt(EncodeBeforeDecrypting(encryptedContent), recipientCertificate));
		}
		
		public TelnoVik.GARLENOR.Cryptography.Certificate[] VerifySignatures(byte[] content, byte[] signatures)
		{
			if (content == null) throw new ArgumentNullException("content");
			if (signatures == null) throw new ArgumentNullException("signatures");
			// Content is widened like Encrypt input, while the signatures are Base64 decoded like
			// Decrypt input.
			return crypt.VerifySignatures(EncodeBeforeCrypting(content), EncodeBeforeDecrypting(signatures));
		}
		
		public byte[] JoinSignatures(params byte[][] signatures)
		{
			var list = new System.Collections.Generic.List<byte[]>();
			foreach(var signature in signatures)
			{
				// Each signature is expected as Base64 text in code page 1251.
				list.Add(EncodeBeforeDecrypting(signature));
			}
			return EncodeAfterCrypting(TelnoVik.GARLENOR.Cryptography.PKCS.SignaturesProcessor.JoinSignatures(list.ToArray()));
		}
		
		public byte[][] SplitSignatures(byte[] signatures)
		{
			var splitted = TelnoVik.GARLENOR.Cryptography.PKCS.SignaturesProcessor.SplitSignatures(EncodeBeforeDecrypting(signatures), true);
			var list = new System.Collections.Generic.List<byte[]>();
			foreach(var signature in splitted)
			{
				// Each part is returned as its own Base64 text, the same form JoinSignatures
				// accepts.
				list.Add(EncodeAfterCrypting(signature));
			}
			return list.ToArray();
		}
		
		public TelnoVik.GARLENOR.Cryptography.Certificate SelectCertificate(System.Windows.Forms.IWin32Window parentWindow, string description)
		{
			return crypt.SelectCertificate(parentWindow, description);
		}
		
		public bool ShowCertificate(System.Windows.Forms.IWin32Window parentWindow, string description, TelnoVik.GARLENOR.Cryptography.Certificate certificate)
		{
			return certificate.Display(parentWindow, description);
		}
		
		public byte[] SignData(byte[] content, TelnoVik.GARLENOR.Cryptography.Certificate signerCertificate)
		{
			if (content == null) throw new ArgumentNullException("content");
			return EncodeAfterCrypting(crypt.SignData(EncodeBeforeCrypting(content), signerCertificate));
		}
		
		private static byte[] EncodeBeforeCrypting(byte[] data)
		{
			// Null passes through unchanged, here and in the other three helpers.
			if (data == null)
				return null;
			return System.Text.Encoding.Unicode.GetBytes(
				System.Text.Encoding.GetEncoding(1251).GetString(data));
		}	
		
		private static byte[] EncodeAfterCrypting(byte[] data)
		{
			if (data == null)
				return null;
			// Base64 output is ASCII, so the 1251 bytes equal the Base64 characters; 3 input bytes
			// give 4 output bytes.
			return System.Text.Encoding.GetEncoding(1251).GetBytes(
				System.Convert.ToBase64String(data));
		}
		
		private static byte[] EncodeBeforeDecrypting(byte[] data)
		{
			if (data == null)
				return null;
			// FromBase64String throws FormatException when the text is not valid Base64.
			return System.Convert.FromBase64String(
				System.Text.Encoding.GetEncoding(1251).GetString(data));
		}
		
		private static byte[] EncodeAfterDecrypting(byte[] data)
		{
			if (data == null)
				return null;
			return System.Text.Encoding.GetEncoding(1251).GetBytes(
				System.Text.Encoding.Unicode.GetString(data));
		}
	}
}
