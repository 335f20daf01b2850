/*
 * Computes an MD5Hash from a non-null byte array.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.MD5
{
	public interface IMD5HashProvider
	{
		MD5Hash Get([NotNull] byte[] content);
	}
}
