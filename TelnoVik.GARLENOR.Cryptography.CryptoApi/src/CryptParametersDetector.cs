/*
 * Maps a certificate to provider parameters by reading the public-key algorithm OID from its
 * decoded certificate info, and returns null for any other algorithm. Each choice or failure is
 * reported with the certificate through the optional log callback.
 */
using System;
using System.Runtime.InteropServices;
using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography.CryptoApi
{
	/// <summary>
	/// Chooses the parameters by the algorithm of the certificate's public key: GOST R 34.10-94
	/// and 2001 keys go with CryptoPro, GOST R 34.10-2012 256-bit keys with CryptoProGost2012.
	/// </summary>
	public class CryptParametersDetector : ICryptParametersDetector
	{
		public CryptParametersDetector([CanBeNull] LogInformation logInformation)
		{
			this.logInformation = logInformation;
		}

		public CryptParameters DetectFor(Certificate certificate)
		{
			var context = certificate.GetCertificateContext();
			var info = (CommonApi.CERT_INFO)Marshal.PtrToStructure(context.certificateInformation, typeof(CommonApi.CERT_INFO));
			var keyAlgorithm = info.subjectPublicKeyInfo.algorithm.objectIdAnsiString;
			// Keeps the certificate, and so its native context, reachable until the OID string has
			// been marshaled out of its memory.
			GC.KeepAlive(certificate);
			CryptParameters result = null;
			if(keyAlgorithm == Api.OID_CP_GOST_R3410 || keyAlgorithm == Api.OID_CP_GOST_R3410EL)
				result = CryptParameters.CryptoPro;
			else if(keyAlgorithm == Api.OID_CP_GOST_R3410_12_256)
				result = CryptParameters.CryptoProGost2012;
			// Both outcomes are logged, so a null result also leaves a trace when a callback is
			// set; without one, Log does nothing.
			Log(result == null
				    ? string.Format("Не удалось определить параметры криптографии для сертификата '{0}': алгоритм ключа {1}", certificate.SerialNumber, keyAlgorithm)
				    : string.Format("Для сертификата '{0}' (алгоритм ключа {1}) выбран криптопровайдер '{2}'", certificate.SerialNumber, keyAlgorithm, result.Name),
			    certificate);
			return result;
		}

		private void Log(string message, Certificate certificate)
		{
			if(logInformation != null)
				logInformation(message, certificate);
		}

		private readonly LogInformation logInformation;
	}
}
