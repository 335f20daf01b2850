/*
 * Contract that maps a non-null ICertificate to an InnKpp value, or to null as its CanBeNull mark
 * allows.
 */
using System.Security.Cryptography.X509Certificates;

using JetBrains.Annotations;


namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Providers
{
	public interface ICertificateInnKppProvider
	{
		[CanBeNull]
		InnKpp GetOrDefault([NotNull] ICertificate certificate);
	}
}
