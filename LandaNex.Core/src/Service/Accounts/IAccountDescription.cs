/*
 * Carries an account's server and group names, certificate, portal user, abonent, user and head
 * organization ids, and its organizations in general, statistical, PFR, FSS and SFR forms, plus a
 * GetMainInformation text. The Organizations, OrganizationStats and PfrOrganizationList members
 * are annotated never null, GroupName may be null, and the FSS and SFR maps are keyed by Guid with
 * no null annotation.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using KE.API.AbonentsService.Organizatons;
using KE.API.AbonentsService.OrganizationStatInfo;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface IAccountDescription
    {
        string GetMainInformation();

        string ServerName { get; }
        string GroupName { [CanBeNull] get; }
        Certificate Certificate { get; }
        Guid PortalUserId { get; }
        Guid AbonentId { get; }
        Guid UserId { get; }
        Guid HeadOrgId { get; }

        [NotNull]
        IList<OrganizationInfo> Organizations { get; }

        [NotNull]
        IList<OrganizationStatInfo> OrganizationStats { get; }

        [NotNull]
        PFROrganizationList PfrOrganizationList { get; }
        IDictionary<Guid, OrganizationFssRequisites> OrganizationsFssRequisites { get; }
        IDictionary<Guid, OrganizationSfrRequisites> OrganizationsSfrRequisites { get; }
    }
}
