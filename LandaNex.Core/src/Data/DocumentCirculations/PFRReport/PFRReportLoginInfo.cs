/*
 * Captures the certificate thumbprint, INN/KPP pair and registration number of a report
 * circulation once, at construction, for building the correction link in PfrLinksGenerator.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;


namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
	public class PFRReportLoginInfo
	{
		public PFRReportLoginInfo(IPFRReportDC dc)
		{
			// A circulation with no account gets an empty thumbprint instead of failing.
			CertificateThumbprint = dc.Account == null ? string.Empty : dc.Account.GetCertificate().Thumbprint;
			InnKpp = dc.PfrOrganization.GetInnKpp();
			RegNumber = dc.PfrRegistrationNumber;
		}

		public string CertificateThumbprint { get; private set; }

		public InnKpp InnKpp { get; private set; }

		public string RegNumber { get; private set; }
	}
}
