/*
 * An IJob that also exposes an IPFROrganization and a certificate named ChiefActualCertificate.
 */
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public interface IPFRRegistrationJob : IJob
    {
        IPFROrganization PfrOrganization { get; }

        Certificate ChiefActualCertificate { get; }
    }
}
