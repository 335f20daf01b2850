/*
 * Contract with two separate Ogrn lookups on one certificate, one for a legal entity and one for
 * an individual businessman; either may return null.
 */
using System.Security.Cryptography.X509Certificates;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Providers
{
	public interface ICertificateOgrnProvider
	{
		[CanBeNull]
		string GetForLegalEntityOrDefault([NotNull] ICertificate certificate);

		[CanBeNull]
		string GetForIndividualBusinessmanOrDefault([NotNull] ICertificate certificate);
	}
}
