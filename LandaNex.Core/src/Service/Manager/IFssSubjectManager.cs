/*
 * Extends ISubjectManager with updating an organization's Fss registration number and certificate,
 * either of which may be null; the attribute names FssSubjectManager as the implementation to plug
 * in.
 */
using JetBrains.Annotations;

using RoboContainer.Infection;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    [UsePluggable(typeof(FssSubjectManager))]
    public interface IFssSubjectManager : ISubjectManager
    {
        void UpdateOrganizationFssInformation([NotNull] IOrganization organization,
                                              [CanBeNull] string fssRegNumber,
                                              [CanBeNull] Certificate fssCertificate);
    }
}
