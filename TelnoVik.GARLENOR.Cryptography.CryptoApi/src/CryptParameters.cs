using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography.CryptoApi
{
	/// <summary>
	/// The cryptographic provider (name and type) and the algorithms a Crypt works with:
	/// SignAlgoOID names the hash algorithm of signatures, EncryptionAlgoOID the content cipher.
	/// </summary>
	public class CryptParameters
	{
		public CryptParameters([NotNull] string name, int type, [NotNull] string signAlgoOID, [NotNull] string encryptionAlgoOID)
		{
			Name = name;
			Type = type;
			SignAlgoOID = signAlgoOID;
			EncryptionAlgoOID = encryptionAlgoOID;
		}

		[NotNull]
		public string Name { get; private set; }

		public int Type { get; private set; }

		[NotNull]
		public string SignAlgoOID { get; private set; }

		[NotNull]
		public string EncryptionAlgoOID { get; private set; }

		/// <summary>
		/// CryptoPro CSP with GOST R 34.10-2001 keys (PROV_GOST_2001_DH), GOST R 34.11-94 hash.
		/// </summary>
		public static readonly CryptParameters CryptoPro = new CryptParameters(
			"Crypto-Pro GOST R 34.10-2001 Cryptographic Service Provider", 75, Api.OID_GOST_34_11_94, Api.OID_GOST_28147_87);

		/// <summary>
		/// CryptoPro CSP with GOST R 34.10-2012 256-bit keys (PROV_GOST_2012_256), GOST R 34.11-2012 hash.
		/// </summary>
		public static readonly CryptParameters CryptoProGost2012 = new CryptParameters(
			"Crypto-Pro GOST R 34.10-2012 Cryptographic Service Provider", 80, Api.OID_GOST_34_11_12_256, Api.OID_GOST_28147_87);
	}
}
