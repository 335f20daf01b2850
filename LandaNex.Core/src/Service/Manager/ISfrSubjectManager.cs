/*
 * Extends the subject manager with SFR work. It sets an organization's SFR certificate, which may
 * be null, and finds or creates an SFR inspection by id. The attribute names SfrSubjectManager as
 * the pluggable implementation.
 */
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Sfr;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Sfr;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    [UsePluggable(typeof(SfrSubjectManager))]
    public interface ISfrSubjectManager : ISubjectManager
    {
        void ChangeSfrOrganizationCertificate(
            [NotNull] IOrganization organization,
            [CanBeNull] Certificate sfrCertificate);

        [NotNull]
        SfrInspection FindOrCreateSfrInspection([NotNull] string inspectionId);
    }
}
