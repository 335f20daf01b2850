/*
 * Extracts a non-null list of OrganizationInfo from a non-null AccountDto.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;

using KE.API.AbonentsService.Organizatons;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface IOrganizationInfosExtractor
    {
        [NotNull]
        IList<OrganizationInfo> Extract([NotNull] AccountDto accountDto);
    }
}
