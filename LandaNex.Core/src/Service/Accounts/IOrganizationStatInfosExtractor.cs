/*
 * Extracts a non-null OrganizationStatInfo list from an AccountDto, the element type
 * IAccountDescription.OrganizationStats holds.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;

using KE.API.AbonentsService.OrganizationStatInfo;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface IOrganizationStatInfosExtractor
    {
        [NotNull]
        IList<OrganizationStatInfo> Extract([NotNull] AccountDto accountDto);
    }
}
