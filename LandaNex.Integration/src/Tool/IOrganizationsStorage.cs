/*
 * IOrganizationAccordance maps between IOrganization and IPFROrganization in both directions and
 * returns null when there is no match. IOrganizationsStorage adds a lookup of an organization by
 * subject id.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Tool
{
    public interface IOrganizationAccordance
    {
        [CanBeNull]
        IPFROrganization FindPfrOrganization([NotNull] IOrganization organization);

        [CanBeNull]
        IOrganization FindOrganization([NotNull] IPFROrganization pfrOrganization);
    }

    public interface IOrganizationsStorage : IOrganizationAccordance
    {
        [CanBeNull]
        IOrganization FindOrganization([NotNull] string subjectId);
    }
}
