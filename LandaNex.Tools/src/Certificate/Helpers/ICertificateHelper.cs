/*
 * Declares lookups on a Cryptography.Certificate: an owner-type check, a thumbprint built from
 * hash bytes, a qualification check, and several identity and registration fields that return null
 * when absent. The interface as a whole, and most of its members, carry Obsolete marks that name
 * ICertificatePropertyFacade, ICertificate or ICertificateQualificationDetector as replacements.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using JetBrains.Annotations;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers
{
	[Obsolete("petrov. Use ICertificatePropertyFacade")]
	public interface ICertificateHelper
	{
		[Obsolete("petrov. Use ICertificatePropertyFacade")]
		bool IsLegalEntityOrIndividualBusinessman([NotNull] Cryptography.Certificate certificate);

		/// <summary>
		/// Takes the raw hash bytes rather than a certificate and returns a non-null string; the
		/// replacement named is ICertificate, which has its own Thumbprint property.
		/// </summary>
		[Obsolete("petrov. Use TelnoVik.GARLENOR.LandaNex.Tools.Certificates.ICertificate")]
		[NotNull]
		string GetThumbprint([NotNull] byte[] certificateHash);

		[Obsolete("petrov. Use ICertificatePropertyFacade")]
		[CanBeNull]
		string FindFIO([NotNull] Cryptography.Certificate certificate);

		[Obsolete("petrov. Этот метод должен скоро умереть, потому что сертов с НИ больше быть не должно")]
		[CanBeNull]
		string FindInnKppInnFl([NotNull] Cryptography.Certificate certificate);

		[Obsolete("petrov. Use ICertificatePropertyFacade")]
		[CanBeNull]
		string FindOrgName([NotNull] Cryptography.Certificate certificate);

		/// <summary>
		/// FindFssRegNumber, FindCommonName and FindOgrnLegalEntity are the only members without an
		/// Obsolete mark, so no replacement is named for them here.
		/// </summary>
		[CanBeNull]
		string FindFssRegNumber([NotNull] Cryptography.Certificate certificate);

		[CanBeNull]
		string FindCommonName([NotNull] Cryptography.Certificate certificate);

		[Obsolete("petrov. Use ICertificatePropertyFacade")]
		[CanBeNull]
		string FindInn([NotNull] Cryptography.Certificate certificate);

		[Obsolete("petrov. Use ICertificatePropertyFacade")]
		[CanBeNull]
		InnKpp FindInnKpp([NotNull] Cryptography.Certificate certificate);

		[CanBeNull]
		string FindOgrnLegalEntity([NotNull] Cryptography.Certificate certificate);

		/// <summary>
		/// The named replacement, ICertificateQualificationDetector, takes an ICertificate instead
		/// of this certificate type.
		/// </summary>
		[Obsolete("ICertificateQualificationDetector")]
		bool IsQualifiedCertificate([NotNull] Cryptography.Certificate certificate);

		[Obsolete("petrov. Этот метод должен скоро умереть, потому что патчинг должен перехать в проверки через landanex.api")]
		[CanBeNull]
		QualifiedCertificateFullname FindQualifiedCertificateFullname([NotNull] Cryptography.Certificate certificate);
	}
}
