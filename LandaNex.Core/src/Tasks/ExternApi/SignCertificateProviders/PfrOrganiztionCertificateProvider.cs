/*
 * Returns the chief X509 certificate of the DC's PfrOrganization, ignoring the account and making
 * no null checks of its own.
 */
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders
{
	public class PfrOrganiztionCertificateProvider : ISignCertificateProvider<IPFRReportDC>
	{
		public Certificate GetCertificate(IAccount account, IPFRReportDC dc)
		{
			return dc.PfrOrganization.ChiefX509Certificate; //exception если null
		}
	}
}
