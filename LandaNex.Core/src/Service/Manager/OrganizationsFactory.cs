/*
 * Matches organization data from the abonents service against stored organization records, then
 * either updates the match or creates a new record through the organizations manager. The
 * single-record Create builds its lookup maps from one record found by service id and one found by
 * tax number. The batch Create builds them from all records of the account and of all accounts,
 * and also passes on statistics and FSS and SFR requisites. FindCompatibleOrganization resolves
 * each incoming record first by service id, then by tax number, and its result decides between
 * update and create. The maps are built once per call and never gain the records created during
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using KE.API.AbonentsService.Organizatons;
using KE.API.AbonentsService.OrganizationStatInfo;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class OrganizationsFactory : IOrganizationsFactory
    {
        public OrganizationsFactory([NotNull] IOrganizationsManager organizationsManager, [NotNull] IWritableFssRequisitesExtractor writableFssRequisitesExtractor, [NotNull] IWritableSfrRequisitesExtractor writableSfrRequisitesExtractor)
        {
            this.organizationsManager = organizationsManager ?? throw new ArgumentNullException("organizationsManager");
            this.writableFssRequisitesExtractor = writableFssRequisitesExtractor ?? throw new ArgumentNullException("writableFssRequisitesExtractor");
            this.writableSfrRequisitesExtractor = writableSfrRequisitesExtractor ?? throw new ArgumentNullException("writableSfrRequisitesExtractor");
        }

        public IOrganization Create(IAccount account, OrganizationInfo organizationInformation)
        {
            if (account == null)
                throw new ArgumentNullException("account");
            if (organizationInformation == null)
                throw new ArgumentNullException("organizationInformation");
            // The incoming id is parsed as a Guid, so a string that isn't in Guid format throws
            // FormatException here.
            var organizationInDb = organizationsManager.FindOrganization(account.Id, new Guid(organizationInformation.Id));
            // A missing tax number is looked up as an empty string rather than skipped.
            var actualOrgInAccount = organizationsManager.FindOrganizationByInnKppInnFl(organizationInformation.Details.InnKppInnFl ?? string.Empty);
            var idToOrg = GetIdToOrg(new[] {organizationInDb});
            var subjectIdToOrg = GetSubjectIdToOrg(new[] {actualOrgInAccount});
            return UpdateOrCreateOrganization(account, idToOrg, subjectIdToOrg, organizationInformation);
        }

        public IList<IOrganization> Create(IAccount account, IEnumerable<OrganizationInfo> organizationInformations, IEnumerable<OrganizationStatInfo> organizationStatInformations, IDictionary<Guid, OrganizationFssRequisites> organizationFssRequisites, IDictionary<Guid, OrganizationSfrRequisites> organizationSfrRequisites)
        {
            if (account == null)
                throw new ArgumentNullException("account");
            if (organizationInformations == null)
                throw new ArgumentNullException("organizationInformations");
            if (organizationStatInformations == null)
                throw new ArgumentNullException("organizationStatInformations");
            if (organizationFssRequisites == null)
                throw new ArgumentNullException("organizationFssRequisites");
            if (organizationSfrRequisites == null)
                throw new ArgumentNullException("organizationSfrRequisites");
            // The account's records feed both the service-id map and the tax-number map. Records
            // of all accounts feed only the last fallback in FindCompatibleOrganization.
            var organizationsInDb = organizationsManager.GetOrganizations(account.Id);
            var organizationsInDbAllAccounts = organizationsManager.GetOrganizations();
            var idToOrg = GetIdToOrg(organizationsInDb);
            var subjectIdToOrg = GetSubjectIdToOrg(organizationsInDb);
            var subjectIdToOrgAllAccounts = GetSubjectIdToOrg(organizationsInDbAllAccounts);
            // Statistics are keyed by the incoming record's string id, the same key each record
            // uses below to fetch its own entry.
            var organizationStatInfos = organizationStatInformations.ToDictionarySafely(info => info.Id);

            // ToList runs every update or create inside this call, not when the caller enumerates
            // the result. The returned list keeps the order of the incoming records.
            return organizationInformations.Select(organizationInformation => UpdateOrCreateOrganization(account, idToOrg, subjectIdToOrg, subjectIdToOrgAllAccounts, organizationStatInfos, organizationInformation, organizationFssRequisites, organizationSfrRequisites)).ToList();
        }

        /// <summary>
        /// Resolves the match without statistics or requisites and calls the shorter update and
        /// create overloads.
        /// </summary>
        private IOrganization UpdateOrCreateOrganization(IAccount account, IDictionary<Guid, IOrganization> idToOrg, IDictionary<string, IOrganization> subjectIdToOrgAllAccounts, OrganizationInfo organizationInformation)
        {
            var organization = FindCompatibleOrganization(organizationInformation, idToOrg, subjectIdToOrgAllAccounts, subjectIdToOrgAllAccounts);
            if (organization == null)
                return organizationsManager.CreateOrganization(account, organizationInformation);
            organizationsManager.UpdateOrganization(organization, organizationInformation);
            return organization;
        }

        private IOrganization UpdateOrCreateOrganization(
            IAccount account, IDictionary<Guid, IOrganization> idToOrg,
            IDictionary<string, IOrganization> subjectIdToOrg,
            IDictionary<string, IOrganization> subjectIdToOrgAllAccounts,
            IDictionary<string, OrganizationStatInfo> organizationStatInfos,
            OrganizationInfo organizationInformation,
            IDictionary<Guid, OrganizationFssRequisites> organizationsFssRequisites,
            IDictionary<Guid, OrganizationSfrRequisites> organizationsSfrRequisites)
        {
            OrganizationStatInfo organizationStatInfo;
            // When a record has no statistics, TryGetValue leaves organizationStatInfo null, and
            // that null is passed on to update or create.
            organizationStatInfos.TryGetValue(organizationInformation.Id, out organizationStatInfo);
            var organization = FindCompatibleOrganization(organizationInformation, idToOrg, subjectIdToOrg, subjectIdToOrgAllAccounts);
            // The FSS extractor also receives the matched record, which is null when a new one
            // will be created. The SFR extractor gets only the id and the map.
            var fssRequisites = writableFssRequisitesExtractor.Extract(organizationInformation.Id, organization, organizationsFssRequisites);
            var sfrRequisites = writableSfrRequisitesExtractor.Extract(organizationInformation.Id, organizationsSfrRequisites);
            if (organization != null)
            {
                organizationsManager.UpdateOrganization(organization, organizationInformation, organizationStatInfo, fssRequisites, sfrRequisites);
            }
            else
            {
                organization = organizationsManager.CreateOrganization(account, organizationInformation, organizationStatInfo, fssRequisites, sfrRequisites);
            }
            return organization;
        }

        /// <summary>
        /// Records with an empty service id are left out, so they can be matched only by tax
        /// number.
        /// </summary>
        private static IDictionary<Guid, IOrganization> GetIdToOrg(IEnumerable<IOrganization> organizations) => organizations.NotNulls().Where(o=>o.OrganizationId!=Guid.Empty).ToDictionarySafely(organization => organization.OrganizationId);

        /// <summary>
        /// Only records without a service id and with a tax number are keyed by it; two such
        /// records with the same tax number keep the first of them.
        /// </summary>
        private static Dictionary<string, IOrganization> GetSubjectIdToOrg(IEnumerable<IOrganization> organizations) => organizations.NotNulls().Where(organization => organization.OrganizationId == Guid.Empty && !string.IsNullOrEmpty(organization.InnKppInnFl)).GroupBy(organization => organization.InnKppInnFl).ToDictionary(group => group.Key, group => group.First());

        /// <summary>
        /// Example: an incoming record whose id matches no stored record, but whose tax number
        /// equals that of a stored record with an empty service id, resolves to that stored record.
        /// The account map is searched first, and the all-accounts map only if the account map has
        /// no such entry. With an empty tax number the method returns null and the caller creates a
        /// new record.
        /// </summary>
        private static IOrganization FindCompatibleOrganization(OrganizationInfo orgInfo, IDictionary<Guid, IOrganization> idToOrg, IDictionary<string, IOrganization> subjectIdToOrg, IDictionary<string, IOrganization> subjectIdToOrgAllAccounts)
        {
            IOrganization organization;
            idToOrg.TryGetValue(new Guid(orgInfo.Id), out organization);
            if (organization == null)
            {
                var subjectId = orgInfo.Details.InnKppInnFl;
                // A failed TryGetValue on the account map sets organization to null, so the second
                // lookup runs only after that miss.
                if (!string.IsNullOrEmpty(subjectId) && !subjectIdToOrg.TryGetValue(subjectId, out organization))
                    subjectIdToOrgAllAccounts.TryGetValue(subjectId, out organization);
            }
            return organization;
        }

        private readonly IOrganizationsManager organizationsManager;
        private readonly IWritableFssRequisitesExtractor writableFssRequisitesExtractor;
        private readonly IWritableSfrRequisitesExtractor writableSfrRequisitesExtractor;
    }
}
