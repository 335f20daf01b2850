/*
 * Declares building organization objects for an account from abonents-service data. One is built
 * from a single OrganizationInfo. A list is built from infos combined with stat infos and with
 * Guid-keyed maps of Fss and Sfr requisites.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using KE.API.AbonentsService.Organizatons;
using KE.API.AbonentsService.OrganizationStatInfo;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IOrganizationsFactory
    {
        [NotNull]
        IOrganization Create([NotNull] IAccount account, [NotNull] OrganizationInfo organizationInformation);

        [NotNull]
        IList<IOrganization> Create([NotNull] IAccount account,
                                    [NotNull] IEnumerable<OrganizationInfo> organizationInformations,
                                    [NotNull] IEnumerable<OrganizationStatInfo> organizationStatInformations,
                                    [NotNull] IDictionary<Guid, OrganizationFssRequisites> organizationFssRequisites,
                                    IDictionary<Guid,OrganizationSfrRequisites> organizationSfrRequisitesMap);
    }
}
