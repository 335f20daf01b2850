/*
 * Contract that maps a non-null ICertificate to an organization name string, which may be null.
 */
using System.Security.Cryptography.X509Certificates;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Providers
{
	public interface ICertificateOrganizationNameProvider
	{
		[CanBeNull]
		string GetOrDefault([NotNull] ICertificate certificate);
	}
}
