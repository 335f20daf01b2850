/*
 * Immutable snapshot of one server account, ready to be persisted: the three identity Guids,
 * server and group names, certificate, head organization id and the organization data sets.
 * AccountDescriptionService builds it from API responses, and AccountGettingTools reads it to
 * create or update the stored account, refresh PFR data and save organization sign certificates.
 * All properties are get-only and set once in the constructor.
 */
using System;
using System.Collections.Generic;
using Kontur.LandaNex.Api.Client.Accounts;
using KE.API.AbonentsService.Organizatons;
using KE.API.AbonentsService.OrganizationStatInfo;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class AccountDescription : IAccountDescription
    {
        public AccountDescription([NotNull] IAccountKey accountKey, [NotNull] string serverName, [CanBeNull] string groupName, [NotNull] Certificate certificate, Guid mainOrgId, [NotNull] IList<OrganizationInfo> organizationInformations, [NotNull] IList<OrganizationStatInfo> organizationStatInformations, [NotNull] PFROrganizationList pfrOrganizationList, [NotNull] IDictionary<Guid, OrganizationFssRequisites> organizationsFssRequisites, [NotNull] IDictionary<Guid, OrganizationSfrRequisites> organizationsSfrRequisites)
        {
            // The key itself is not stored; only its three ids are read into the properties below.
            if (accountKey == null)
                throw new ArgumentNullException(nameof(accountKey));

            PortalUserId = accountKey.PortalUserId;
            AbonentId = accountKey.AbonentId;
            UserId = accountKey.UserId;
            ServerName = serverName ?? throw new ArgumentNullException(nameof(serverName));
            // GroupName is the only reference argument allowed to be null; every other reference
            // argument throws ArgumentNullException.
            GroupName = groupName;
            Certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
            HeadOrgId = mainOrgId;
            // The collections are stored as the same objects passed in, not copied, so whoever
            // holds them shares them with this description.
            Organizations = organizationInformations ?? throw new ArgumentNullException(nameof(organizationInformations));
            OrganizationStats = organizationStatInformations ?? throw new ArgumentNullException(nameof(organizationStatInformations));
            PfrOrganizationList = pfrOrganizationList ?? throw new ArgumentNullException(nameof(pfrOrganizationList));
            OrganizationsFssRequisites = organizationsFssRequisites ?? throw new ArgumentNullException(nameof(organizationsFssRequisites));
            OrganizationsSfrRequisites = organizationsSfrRequisites ?? throw new ArgumentNullException(nameof(organizationsSfrRequisites));
        }

        /// <summary>
        /// Builds a one-line identity summary from the scalar fields only, leaving out the
        /// certificate and organization data. A null GroupName renders as GroupName=''.
        /// </summary>
        public string GetMainInformation()
        {
            return $"ServerName='{ServerName}', GroupName='{GroupName}', PortalUserId='{PortalUserId}', AbonentId='{AbonentId}', UserId='{UserId}', HeadOrgId='{HeadOrgId}'";
        }

        public string ServerName { get; }

        public string GroupName { get; }

        public Certificate Certificate { get; }
        public Guid PortalUserId { get; }
        public Guid AbonentId { get; }
        public Guid UserId { get; }
        public Guid HeadOrgId { get; }
        public IList<OrganizationInfo> Organizations { get; }
        public IList<OrganizationStatInfo> OrganizationStats { get; }
        public PFROrganizationList PfrOrganizationList { get; }
        public IDictionary<Guid, OrganizationFssRequisites> OrganizationsFssRequisites { get; }
        public IDictionary<Guid, OrganizationSfrRequisites> OrganizationsSfrRequisites { get; }
    }
}
