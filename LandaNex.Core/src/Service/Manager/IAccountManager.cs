/*
 * Declares persistence and lookup of accounts: saving, finding or getting by id, listing in three
 * scopes, and creating or updating an account from abonent, user, organization and requisites
 * data. Several Update overloads change different slices of an account, from the disabled flag or
 * mriCode up to a full refresh of every field.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using KE.API.AbonentsService.Organizatons;
using KE.API.AbonentsService.OrganizationStatInfo;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IAccountManager
    {
        void SaveOrUpdate([NotNull] IAccount account);
        
        /// <summary>
        /// FindAccount returns the concrete Account or null, while GetAccount returns IAccount
        /// annotated non-null.
        /// </summary>
        [CanBeNull]
        Account FindAccount(Guid accountId);

        [NotNull]
        IAccount GetAccount(Guid accountId);

        void Update([NotNull] IAccount account, [CanBeNull]string mriCode, bool disabled);

        void Update([NotNull] IAccount account, [NotNull]Certificate certificate);

        [NotNull]
        IAccount[] GetAll();

        [NotNull]
        IAccount[] GetAllIncludingHeadless();

        [NotNull]
        IAccount[] GetAllActive();

        void SetPackageMark([NotNull] IAccount account, [NotNull] PackageMark packageMark);

        void SetMriCode([NotNull] IAccount account, [CanBeNull] string mriCode);

        /// <summary>
        /// Every organization collection is required as non-null, so callers with no data pass
        /// empty lists or dictionaries; the Fss and Sfr requisites dictionaries are keyed by Guid.
        /// </summary>
        IAccount Create(
            Guid abonentId,
            Guid userId,
            Guid portalUserId,
            Guid headOrgId,
            [CanBeNull] string serverName,
            [CanBeNull] string groupName,
            [NotNull] Certificate certificate,
            [NotNull] IList<OrganizationInfo> organizationInformations,
            [NotNull] IList<OrganizationStatInfo> organizationStats,
            [NotNull] PFROrganizationList pfrOrganizations,
            [NotNull] IDictionary<Guid, OrganizationFssRequisites> organizationsFssRequisites,
            [NotNull] IDictionary<Guid, OrganizationSfrRequisites> organizationsSfrRequisites,
            bool disabled);

        /// <summary>
        /// Unlike Create, this Update also takes the existing account and an optional mriCode, and
        /// its disabled flag sits before the collections rather than after them, so positional
        /// argument lists cannot be copied between the two calls unchanged.
        /// </summary>
        IAccount Update(
            [NotNull] IAccount account,
            Guid abonentId,
            Guid userId,
            Guid portalUserId,
            Guid headOrgId,
            [CanBeNull] string serverName,
            [CanBeNull] string groupName,
            [NotNull] Certificate certificate,
            bool disabled,
            [NotNull] IList<OrganizationInfo> organizationInformations,
            [NotNull] IList<OrganizationStatInfo> organizationStats,
            [NotNull] PFROrganizationList pfrOrganizationList,
            [NotNull] IDictionary<Guid, OrganizationFssRequisites> organizationsFssRequisites,
            [NotNull] IDictionary<Guid, OrganizationSfrRequisites> organizationsSfrRequisites,
            [CanBeNull] string mriCode);

        /// <summary>
        /// Addresses the account by an internal Guid rather than by an IAccount instance.
        /// </summary>
        void Update(Guid accountInternalGuid, bool disabled);
    }
}
