/*
 * Stream versions of signing, verifying, encrypting and decrypting that write results to an output
 * stream; PublicKeySelectMethod names two key sources, a file or the store.
 */
using System.IO;

namespace TelnoVik.GARLENOR.Cryptography
{
	public enum PublicKeySelectMethod
	{
		FromFile = 0,
		FromStore = 1,
	}

	public interface IStreamCrypt
	{
		void SignData(Stream inStream, Stream outStream, Certificate signerCertificate,
		              byte[] originalFileName = null, bool attached = false);

		Certificate[] VerifySignatures(Stream contentStream, Stream signaturesStream);
		void Encrypt(Stream inStream, Stream outStream, params Certificate[] recipientsCertificates);

		void Decrypt(Stream inStream, Stream outStream, Certificate recipientCertificate,
		             bool disableCertificateLookup = false);
	}
}
