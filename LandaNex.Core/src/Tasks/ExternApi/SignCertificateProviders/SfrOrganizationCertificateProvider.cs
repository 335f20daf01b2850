/*
 * Returns the SFR certificate of the SFR report DC's organization as an X509 certificate, ignoring
 * the account.
 */
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders
{
	public class SfrOrganizationCertificateProvider : ISignCertificateProvider<ISfrReportDC>
	{
		public Certificate GetCertificate(IAccount account, ISfrReportDC dc)
		{
			var organization = dc.Organization;
			// A DC without an organization throws ApplicationException, as does an organization
			// without an SFR certificate; neither case falls back to the account certificate.
			if(organization == null)
				throw new System.ApplicationException("Для документооборота не задана организация");
			var sfrCertificate = organization.SfrCertificate;
			if(sfrCertificate == null)
				throw new System.ApplicationException($"У организации {organization.GetInnKpp()} не задан сертификат СФР.");
			return sfrCertificate.GetX509Certificate();
		}
	}
}
