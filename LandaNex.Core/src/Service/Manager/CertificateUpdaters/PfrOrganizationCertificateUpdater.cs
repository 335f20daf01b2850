/*
 * Walks the account's pension-fund organizations, keeps those the helper may renew, and resolves
 * each chief certificate to the newest one. It passes the organization and that certificate to the
 * scheduler as a registration request. Each request is recorded as an old/new certificate pair
 * marked as pension-fund usage. Nothing here catches exceptions, so a failure in the helper or the
 * scheduler ends the whole call, and the infos gathered so far are not returned.
 */
using System.Collections.Generic;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.CertificateUpdaters
{
    /// <summary>
    /// Queues a registration request with the newest certificate for each pension-fund organization
    /// of the account.
    /// </summary>
    public class PfrOrganizationCertificateUpdater : ICertificateUpdater
    {
        private readonly IPfrOrganizationCertificateUpdateScheduler pfrOrganizationCertificateUpdateScheduler;

        [ContainerConstructor]
        public PfrOrganizationCertificateUpdater(IPfrOrganizationCertificateUpdateScheduler pfrOrganizationCertificateUpdateScheduler)
        {
            this.pfrOrganizationCertificateUpdateScheduler = pfrOrganizationCertificateUpdateScheduler;
        }

        public IList<IUpdatedCertificateInfo> UpdateCertificate(IAccount account, ICertificateUpdateHelper certificateUpdateHelper)
        {
            var updatedCertificates = new List<IUpdatedCertificateInfo>();
            foreach (var pfrOrganization in account.PfrOrganizations)
            {
                // Blocked organizations and those whose chief certificate cannot be replaced are
                // skipped.
                if (!OrganizationCertsCanBeUpdated(pfrOrganization, certificateUpdateHelper))
                    continue;

                // A null certificate yields null here instead of the helper throwing.
                var actualCertificate = GetActualCertificateSafely(pfrOrganization.ChiefX509Certificate, certificateUpdateHelper);
                // actualCertificate is null only when the chief certificate is null and
                // CanBeUpdated still accepted it; the scheduler then receives null.
                pfrOrganizationCertificateUpdateScheduler.AddRegistrationRequest(pfrOrganization, actualCertificate);

                // The info is added only after AddRegistrationRequest returns, so it records a
                // handed-over request rather than a confirmed renewal.
                updatedCertificates.Add(new UpdatedCertificateInfo(pfrOrganization.ChiefX509Certificate, actualCertificate, CertificateUsageType.Pfr));
            }
            return updatedCertificates;
        }

        private static bool OrganizationCertsCanBeUpdated([NotNull] IPFROrganization organization, [NotNull] ICertificateUpdateHelper certificateUpdateHelper)
        {
            // The && short-circuits, so CanBeUpdated is never asked about a blocked organization.
            return !PfrRegistrationReason.OrganizationIsBlocked(organization)
                   && certificateUpdateHelper.CanBeUpdated(organization.ChiefX509Certificate);
        }

        [CanBeNull]
        private static Certificate GetActualCertificateSafely([CanBeNull] Certificate certificate, [NotNull] ICertificateUpdateHelper certificateUpdateHelper)
        {
            if (certificate == null)
            {
                return null;
            }
            return certificateUpdateHelper.GetActualCertificate(certificate);
        }
    }
}
