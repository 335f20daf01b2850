/*
 * Builds one OrganizationStatInfo from an OrganizationDto; neither the input nor the result may be
 * null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;

using KE.API.AbonentsService.OrganizationStatInfo;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface IOrganizationStatInfoCreator
    {
        [NotNull]
        OrganizationStatInfo Create([NotNull] OrganizationDto org);
    }
}
