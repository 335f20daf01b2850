/*
 * Converts OrganizationInfo between its transport form and its in-program form, in both
 * directions.
 */
using KE.API.AbonentsService.Organizatons;

namespace KE.API.AbonentsService
{
    public interface IOrganizationInfoAdapter
    {
        OrganizationInfo ToTransport(OrganizationInfo source);
        OrganizationInfo FromTransport(OrganizationInfo source);
    }
}
