/*
 * Chooses the certificate used to sign a DC. It first resolves the DC's organization. For ION
 * docflows with the organization-certificate setting off, it always takes the certificate from the
 * subject-details cache. Otherwise it prefers the organization's own sign certificate and falls
 * back to the cache when there is none.
 */
using System.Security.Cryptography.X509Certificates;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi
{
    public class SignCertificateCachedProvider : ISignCertificateCachedProvider
    {
        public SignCertificateCachedProvider(
            [NotNull] ISubjectDetailsCacheService subjectDetailsCacheService,
            [NotNull] IDCOrganizationProvider organizationProvider,
            [NotNull] IKELiteCoreSettings landaNexCoreSettings)
        {
            this.subjectDetailsCacheService = subjectDetailsCacheService;
            this.organizationProvider = organizationProvider;
            this.landaNexCoreSettings = landaNexCoreSettings;
        }

        public TelnoVik.GARLENOR.Cryptography.Certificate GetCertificate(IAccount account, IDC dc)
        {
            var organization = organizationProvider.GetOrganization(dc);
            // Example: an IFnsIonDC with the setting false goes to the cache even if
            // organization.SignCertificate is set. With the setting true, it takes the same path
            // as any other DC.
            if (dc is IFnsIonDC && !landaNexCoreSettings.FnsOrganizationSignatureCertificateForIONEnabled)
            {
                return subjectDetailsCacheService.FindCertificate(organization);
            }
            if (organization.SignCertificate != null)
            {
                return organization.SignCertificate.GetX509Certificate();
            }
            return subjectDetailsCacheService.FindCertificate(organization);
        }

        private readonly ISubjectDetailsCacheService subjectDetailsCacheService;
        private readonly IDCOrganizationProvider organizationProvider;
        private readonly IKELiteCoreSettings landaNexCoreSettings;
    }
}
