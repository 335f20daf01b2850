/*
 * Declares one call that adds a registration request for a PFR organization paired with a
 * certificate. The call returns no result.
 */
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.CertificateUpdaters
{
    public interface IPfrOrganizationCertificateUpdateScheduler
    {
        void AddRegistrationRequest(IPFROrganization pfrOrganization, Certificate certificate);
    }
}
