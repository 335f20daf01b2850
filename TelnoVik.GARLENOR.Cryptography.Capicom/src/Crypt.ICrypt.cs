using System;

namespace TelnoVik.GARLENOR.Cryptography.Capicom
{
	/// <summary>
	/// The rest of the CAPICOM-compatible facade: the CryptoApi crypt it hands the work to, and the
	/// attached-signature members of ICrypt, with the same cp1251/UTF-16 and Base64 conversions.
	/// </summary>
	public partial class Crypt : ICrypt
	{
		private readonly TelnoVik.GARLENOR.Cryptography.CryptoApi.Crypt crypt;

		public byte[] GetAttachedSignature(byte[] content, TelnoVik.GARLENOR.Cryptography.Certificate signerCertificate)
		{
			if (content == null) throw new ArgumentNullException("content");
			return EncodeAfterCrypting(crypt.GetAttachedSignature(EncodeBeforeCrypting(content), signerCertificate));
		}

		public TelnoVik.GARLENOR.Cryptography.Certificate[] VerifyAttachedSignature(byte[] content)
		{
			if (content == null) throw new ArgumentNullException("content");
			return crypt.VerifyAttachedSignature(EncodeBeforeDecrypting(content));
		}

		public byte[] GetMessageFromAttachedSign(byte[] content)
		{
			if (content == null) throw new ArgumentNullException("content");
			return EncodeAfterDecrypting(crypt.GetMessageFromAttachedSign(EncodeBeforeDecrypting(content)));
		}
	}
}
