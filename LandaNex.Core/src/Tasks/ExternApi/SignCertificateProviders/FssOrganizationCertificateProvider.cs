/*
 * Returns the FSS certificate of the DC's organization, converted to an X509 certificate. The
 * account is ignored.
 */
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders
{
	public class FssOrganizationCertificateProvider : ISignCertificateProvider<IFssDC>
	{
		public Certificate GetCertificate(IAccount account, IFssDC dc)
		{
			var organization = dc.GetOrganization();
			var fssCertificate = organization.FssCertificate;
			// A missing FSS certificate is an error, not a fallback to the account certificate.
			// The message names the organization by its GetInnKpp value.
			if(fssCertificate == null)
				throw new System.ApplicationException($"У организации {organization.GetInnKpp()} не задан сертификат ФСС.");
			return fssCertificate.GetX509Certificate();
		}
	}
}
