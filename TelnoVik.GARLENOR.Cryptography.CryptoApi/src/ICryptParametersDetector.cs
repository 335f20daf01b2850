/*
 * Picks crypt parameters for a given certificate, possibly returning null.
 */
using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography.CryptoApi
{
	public interface ICryptParametersDetector
	{
		[CanBeNull]
		CryptParameters DetectFor([NotNull] Certificate certificate);
	}
}
