/*
 * Gets OrganizationIdInfo for an IDC, with nullability undeclared.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public interface IDCOrganizationInfoFinder
    {
        OrganizationIdInfo GetOrganizationIdInfo(IDC dc);
    }
}
