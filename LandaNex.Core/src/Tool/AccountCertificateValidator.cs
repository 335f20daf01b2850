/*
 * Classifies an account's certificate by looking it up in the certificate store by owner name and
 * serial number. Zero matches give Missing, and several matches give AmbiguousCommonName. With
 * exactly one match, the account's own certificate is checked by the validity filter: it gives
 * Valid if accepted and Delayed if not.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
	public class AccountCertificateValidator : IAccountCertificateValidator
	{
		public CertificateStatus GetAccountCertificateStatus(IAccount account)
		{
			ICertificate accountCertificate = account.GetCertificate();
			var certificates = certificatesStore.Find(accountCertificate.OwnerName, accountCertificate.SerialNumber);
			switch(certificates.Length)
			{
			case 0:
				return CertificateStatus.Missing;
			case 1:
				return validFilter.Accept(accountCertificate.GetX509Certificate()) ?
					CertificateStatus.Valid :
					CertificateStatus.Delayed;
			default:
				return CertificateStatus.AmbiguousCommonName;
			}
		}

		public enum CertificateStatus { Valid, Missing, AmbiguousCommonName, Delayed }

		private readonly CertificatesStore certificatesStore = new CertificatesStore();
		private static readonly CertificateValidFilter validFilter = new CertificateValidFilter();
	}
}
