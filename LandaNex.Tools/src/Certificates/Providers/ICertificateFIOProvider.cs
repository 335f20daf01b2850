/*
 * Contract that maps a non-null ICertificate to an FIO string, which may be null.
 */
using System.Security.Cryptography.X509Certificates;

using JetBrains.Annotations;


namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Providers
{
	public interface ICertificateFIOProvider
	{
		[CanBeNull]
		string GetOrDefault([NotNull] ICertificate certificate);
	}
}
