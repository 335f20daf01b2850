/*
 * Contract that maps a non-null ICertificate to an Inn string, which may be null.
 */
using System.Security.Cryptography.X509Certificates;

using JetBrains.Annotations;


namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Providers
{
	public interface ICertificateInnProvider
	{
		[CanBeNull]
		string GetOrDefault([NotNull] ICertificate certificate);
	}
}
