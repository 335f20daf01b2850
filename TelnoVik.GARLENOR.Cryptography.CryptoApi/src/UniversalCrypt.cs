/*
 * Routes each ICrypt and IStreamCrypt call to a Crypt built for the right provider parameters.
 * Signing and decryption take those parameters from the given certificate, and encryption takes
 * them from the first recipient. Verification, joining, splitting and the dialogs always go to the
 * default Crypt. A Crypt for non-default parameters is created anew on each call and shares the
 * same stores.
 */
using System.IO;
using System.Windows.Forms;
using Copypasted.JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography.Utilities;

namespace TelnoVik.GARLENOR.Cryptography.CryptoApi
{
	/// <summary>
	/// A Crypt that takes the parameters for each operation from the certificate it works with (the
	/// signer, the first recipient, the decrypting certificate), falling back to the default ones;
	/// operations without a certificate use the default parameters.
	/// </summary>
	public class UniversalCrypt : ICrypt, IStreamCrypt
	{
		/// <summary>
		/// The default Crypt is built once here; stores may be null and are handed on unchanged to
		/// every Crypt.
		/// </summary>
		public UniversalCrypt([NotNull] CryptParameters defaultParameters, [CanBeNull] DisposableList<Store> stores, [CanBeNull] LogInformation logInformation)
		{
			this.defaultParameters = defaultParameters;
			this.stores = stores;
			detector = new CryptParametersDetector(logInformation);
			defaultCrypt = new Crypt(defaultParameters, stores);
		}

		public byte[] Encrypt(byte[] content, params Certificate[] recipientsCertificates)
		{
			// All recipients are encrypted with the parameters chosen for the first one. For
			// example, a first recipient with a 2001 key selects CryptoPro even if a later
			// recipient holds a 2012 key.
			return CryptFor(First(recipientsCertificates)).Encrypt(content, recipientsCertificates);
		}

		public byte[] Decrypt(byte[] encryptedContent, Certificate recipientCertificate)
		{
			return CryptFor(recipientCertificate).Decrypt(encryptedContent, recipientCertificate);
		}

		public Certificate[] VerifySignatures(byte[] content, byte[] signatures)
		{
			return defaultCrypt.VerifySignatures(content, signatures);
		}

		public byte[] SignData(byte[] content, Certificate signerCertificate)
		{
			return CryptFor(signerCertificate).SignData(content, signerCertificate);
		}

		public byte[] GetAttachedSignature(byte[] content, Certificate signerCertificate)
		{
			return CryptFor(signerCertificate).GetAttachedSignature(content, signerCertificate);
		}

		public Certificate[] VerifyAttachedSignature(byte[] content)
		{
			return defaultCrypt.VerifyAttachedSignature(content);
		}

		public byte[] GetMessageFromAttachedSign(byte[] content)
		{
			return defaultCrypt.GetMessageFromAttachedSign(content);
		}

		public byte[] JoinSignatures(params byte[][] signatures)
		{
			return defaultCrypt.JoinSignatures(signatures);
		}

		public byte[][] SplitSignatures(byte[] signatures)
		{
			return defaultCrypt.SplitSignatures(signatures);
		}

		public Certificate SelectCertificate(IWin32Window parentWindow, string description)
		{
			return defaultCrypt.SelectCertificate(parentWindow, description);
		}

		public bool ShowCertificate(IWin32Window parentWindow, string description, Certificate certificate)
		{
			return defaultCrypt.ShowCertificate(parentWindow, description, certificate);
		}

		public void SignData(Stream inStream, Stream outStream, Certificate signerCertificate, byte[] originalFileName = null, bool attached = false)
		{
			CryptFor(signerCertificate).SignData(inStream, outStream, signerCertificate, originalFileName, attached);
		}

		public Certificate[] VerifySignatures(Stream contentStream, Stream signaturesStream)
		{
			return defaultCrypt.VerifySignatures(contentStream, signaturesStream);
		}

		public void Encrypt(Stream inStream, Stream outStream, params Certificate[] recipientsCertificates)
		{
			CryptFor(First(recipientsCertificates)).Encrypt(inStream, outStream, recipientsCertificates);
		}

		public void Decrypt(Stream inStream, Stream outStream, Certificate recipientCertificate, bool disableCertificateLookup = false)
		{
			CryptFor(recipientCertificate).Decrypt(inStream, outStream, recipientCertificate, disableCertificateLookup);
		}

		[NotNull]
		private Crypt CryptFor([CanBeNull] Certificate certificate)
		{
			var parameters = certificate == null ? null : detector.DetectFor(certificate);
			// Reference comparison: the detector returns the shared static instances, so when the
			// default is one of them the cached Crypt is reused. A null certificate or an
			// unrecognized key also falls back to the default Crypt.
			if(parameters == null || parameters == defaultParameters)
				return defaultCrypt;
			// A fresh Crypt is built on every call, so detection and construction repeat for each
			// operation.
			return new Crypt(parameters, stores);
		}

		[CanBeNull]
		private static Certificate First([CanBeNull] Certificate[] certificates)
		{
			// A null or empty recipient list yields null, which CryptFor turns into the default
			// Crypt.
			return certificates == null || certificates.Length == 0 ? null : certificates[0];
		}

		private readonly CryptParameters defaultParameters;
		private readonly DisposableList<Store> stores;
		private readonly CryptParametersDetector detector;
		private readonly Crypt defaultCrypt;
	}
}
