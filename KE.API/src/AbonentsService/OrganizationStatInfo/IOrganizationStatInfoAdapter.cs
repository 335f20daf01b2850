/*
 * Contract for turning a transport OrganizationStatInfo into its in-program form.
 */
namespace KE.API.AbonentsService.OrganizationStatInfo
{
    public interface IOrganizationStatInfoAdapter
    {
        OrganizationStatInfo FromTransport(OrganizationStatInfo source);
    }
}
