/*
 * Declares a yes/no validity test of Fss requisites against an organization and a registration
 * number taken from a received certificate; all three inputs may be null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IFssRequisitesValidator
    {
        bool AreValid([CanBeNull] OrganizationFssRequisites requisites,
                      [CanBeNull] IOrganization organization,
                      [CanBeNull] string regNumberFromReceivedCertificate);
    }
}
