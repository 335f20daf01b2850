/*
 * Loads, creates and updates account records through the NHibernate service, and keeps each
 * account's organizations and certificate in step with data passed in. Reads go through
 * FindAccount or GetAllInternal, which call RebindOrgs on each loaded account before returning it.
 * FindAccount and GetAll also hide accounts whose FindHeadOrganization returns null. Most update
 * methods reload the stored Account by Id, change it and save it, then copy its state back into
 * the caller's IAccount with CopyFrom. Create and the full Update both register the certificate
 * before building organizations, and both choose the head organization last.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using log4net;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class AccountManager : IAccountManager
    {
        /// <summary>
        /// All four dependencies are required; a null one throws ArgumentNullException here rather
        /// than on first use.
        /// </summary>
        public AccountManager([NotNull] INHibernateService hibernateService, [NotNull] ICertificateManager certificateManager, [NotNull] IOrganizationsFactory organizationsFactory, [NotNull] IPfrOrganizationsFactory pfrOrganizationsFactory)
        {
            this.hibernateService = hibernateService ?? throw new ArgumentNullException("hibernateService");
            this.certificateManager = certificateManager ?? throw new ArgumentNullException("certificateManager");
            this.organizationsFactory = organizationsFactory ?? throw new ArgumentNullException("organizationsFactory");
            this.pfrOrganizationsFactory = pfrOrganizationsFactory ?? throw new ArgumentNullException("pfrOrganizationsFactory");
        }

        public void SaveOrUpdate(IAccount account)
        {
            if (account == null)
            {
                throw new ArgumentNullException("account");
            }
            hibernateService.SaveOrUpdate(account);
        }

        /// <summary>
        /// Returns null both when no row has this Id and when the loaded account has no head
        /// organization, so callers cannot tell the two cases apart; a found account gets
        /// RebindOrgs before it is returned.
        /// </summary>
        public Account FindAccount(Guid accountId)
        {
            var account = hibernateService.Find<Account>(accountId);
            if (account == null)
            {
                return null;
            }
            if (account.FindHeadOrganization() == null)
            {
                return null;
            }
            account.RebindOrgs();
            return account;
        }

        /// <summary>
        /// Throws ApplicationException with a Russian message wherever FindAccount returns null,
        /// which includes headless accounts.
        /// </summary>
        public IAccount GetAccount(Guid accountId)
        {
            var account = FindAccount(accountId);
            if (account == null)
                throw new ApplicationException($"Не удается найти пользователя с идентификатором \"{accountId}\"");
            return account;
        }

        /// <summary>
        /// Changes only MriCode and Disabled on a freshly loaded copy; if the account is missing or
        /// headless, it returns silently and the caller's object is left unchanged.
        /// </summary>
        public void Update(IAccount account, string mriCode, bool disabled)
        {
            var accountToUpdate = FindAccount(account.Id);
            if (accountToUpdate == null)
            {
                return;
            }
            accountToUpdate.MriCode = mriCode;
            accountToUpdate.Disabled = disabled;

            hibernateService.Save(accountToUpdate);
            // The loaded copy and the caller's instance may be different objects, so CopyFrom
            // pushes the saved values back to the caller.
            account.CopyFrom(accountToUpdate);
        }

        public void Update(IAccount account, Certificate certificate)
        {
            var accountToUpdate = FindAccount(account.Id);
            if (accountToUpdate == null)
            {
                return;
            }
            // The new certificate is registered with the certificate manager before the account
            // itself is saved.
            accountToUpdate.SetCertificate(certificate);
            SaveAccountCertificate(accountToUpdate);

            hibernateService.Save(accountToUpdate);
            account.CopyFrom(accountToUpdate);
        }

        /// <summary>
        /// Headless accounts are dropped here; use GetAllIncludingHeadless to see them.
        /// </summary>
        public IAccount[] GetAll()
        {
            return ExcludeHeadlessAccounts(GetAllInternal()).ToArray();
        }

        public IAccount[] GetAllIncludingHeadless()
        {
            return GetAllInternal().ToArray();
        }

        /// <summary>
        /// Built on GetAll, so headless accounts are excluded as well as disabled ones.
        /// </summary>
        public IAccount[] GetAllActive()
        {
            return GetAll().Where(account => !account.Disabled).ToArray();
        }

        /// <summary>
        /// If the account is missing or headless, the mark is silently not recorded.
        /// </summary>
        public void SetPackageMark(IAccount account, PackageMark packageMark)
        {
            var accountToUpdate = FindAccount(account.Id);
            if (accountToUpdate != null)
            {
                // Records the package's DocumentCirculationsFirstDocDateTime as the last package
                // time for its PackageInfoType.
                accountToUpdate.SetLastPackageTime(packageMark.PackageInfoType, packageMark.DocumentCirculationsFirstDocDateTime);
                hibernateService.Save(accountToUpdate);
                account.CopyFrom(accountToUpdate);
            }
        }

        /// <summary>
        /// Unlike the Update overloads, this writes straight to the given instance and saves it,
        /// with no reload and no head-organization check.
        /// </summary>
        public void SetMriCode(IAccount account, string mriCode)
        {
            account.MriCode = mriCode;
            hibernateService.Save(account);
        }

        public IAccount Create(
            Guid abonentId,
            Guid userId,
            Guid portalUserId,
            Guid headOrgId, string serverName,
            string groupName,
            Certificate certificate,
            IList<KE.API.AbonentsService.Organizatons.OrganizationInfo> organizationInformations,
            IList<KE.API.AbonentsService.OrganizationStatInfo.OrganizationStatInfo> organizationStats,
            PFROrganizationList pfrOrganizations,
            IDictionary<Guid, OrganizationFssRequisites> organizationsFssRequisites,
            IDictionary<Guid, OrganizationSfrRequisites> organizationsSfrRequisites,
            bool disabled)
        {
            log.Info($"Сохранение нового пользователя. ServerName='{serverName}', GroupName='{groupName}', PortalUserId='{portalUserId}' AbonentId='{abonentId}', UserId='{userId}', HeadOrgId='{headOrgId}', Disabled='{disabled}'");
            var account = new Account(abonentId, userId, portalUserId, serverName, groupName, certificate, disabled);
            // The certificate is registered before the account row is saved.
            SaveAccountCertificate(account);
            hibernateService.Save(account);
            // Organizations are built only after the account is saved. UpdateHeadOrg runs
            // afterward because it looks the head id up among the FnsOrganizations just created.
            CreateOrganizationsAndAssignToAccount(account, organizationInformations, organizationStats, pfrOrganizations, organizationsFssRequisites, organizationsSfrRequisites);
            UpdateHeadOrg(account, headOrgId);
            return account;
        }

        public void Update(Guid accountInternalGuid, bool disabled)
        {
            // Goes through GetAccount, so a missing or headless account throws; the caller's
            // objects are not updated with CopyFrom.
            var account = GetAccount(accountInternalGuid);
            account.Disabled = disabled;
            hibernateService.Save(account);
        }

        /// <summary>
        /// Returns null when no row has the Id. Unlike FindAccount, it does not reject headless
        /// accounts, so this path can give such an account a head organization.
        /// </summary>
        public IAccount Update(IAccount account,
            Guid abonentId,
            Guid userId,
            Guid portalUserId,
            Guid headOrgId,
            string serverName,
            string groupName,
            Certificate certificate,
            bool disabled,
            IList<KE.API.AbonentsService.Organizatons.OrganizationInfo> organizationInformations,
            IList<KE.API.AbonentsService.OrganizationStatInfo.OrganizationStatInfo> organizationStats,
            PFROrganizationList pfrOrganizationList,
            IDictionary<Guid, OrganizationFssRequisites> organizationsFssRequisites,
            IDictionary<Guid, OrganizationSfrRequisites> organizationsSfrRequisites,
            string mriCode)
        {
            log.Info($"Обновление существующего пользователя в БД. Id='{account.Id}', ServerName='{serverName}', GroupName='{groupName}', PortalUserId='{portalUserId}' AbonentId='{abonentId}', UserId='{userId}', HeadOrgId='{headOrgId}', Disabled='{disabled}'");
            var savedAccount = hibernateService.Find<Account>(account.Id);
            if (savedAccount == null)
            {
                return null;
            }
            // Organizations are rebound before any changes, as FindAccount does for reads.
            savedAccount.RebindOrgs();
            savedAccount.Update(abonentId, userId, portalUserId, serverName, groupName, certificate, disabled, mriCode);
            SaveAccountCertificate(savedAccount);
            CreateOrganizationsAndAssignToAccount(savedAccount, organizationInformations, organizationStats, pfrOrganizationList, organizationsFssRequisites, organizationsSfrRequisites);
            UpdateHeadOrg(savedAccount, headOrgId);
            // The caller's instance receives a copy, while the stored Account is what gets
            // returned.
            account.CopyFrom(savedAccount);
            return savedAccount;
        }

        /// <summary>
        /// Loads every Account row, including headless ones, and rebinds each account's
        /// organizations so that callers can filter on them.
        /// </summary>
        private List<IAccount> GetAllInternal()
        {
            var selectAccounts = new SelectObjectListQuery(typeof(Account));
            var accounts = hibernateService.ExecuteQuery<IAccount>(selectAccounts);
            accounts.ForEach(account => account.RebindOrgs());
            return accounts;
        }

        /// <summary>
        /// Called on create and on each certificate change, so the certificate manager sees every
        /// certificate an account has used.
        /// </summary>
        private void SaveAccountCertificate(IAccount account)
        {
            certificateManager.AddCertificateIfNotExists(account.Certificate);
        }

        /// <summary>
        /// If headOrgId is not among the account's FnsOrganizations, HeadOrgId keeps its previous
        /// value; the account is saved in both cases.
        /// </summary>
        private void UpdateHeadOrg(IAccount account, Guid headOrgId)
        {
            var headOrg = account.FnsOrganizations.Find(headOrgId);
            if (headOrg != null)
                account.HeadOrgId = headOrg.Id;
            hibernateService.Save(account);
        }

        private IEnumerable<IAccount> ExcludeHeadlessAccounts(IEnumerable<IAccount> accounts)
        {
            // The filter is deferred and only runs when GetAll calls ToArray.
            return accounts.Where(account => account.FindHeadOrganization() != null);
        }

        /// <summary>
        /// FNS organizations are built from the organization infos, stats and Guid-keyed FSS and
        /// SFR requisites, while PFR organizations come from their own list. Each collection is
        /// updated in place, and then the account is saved.
        /// </summary>
        private void CreateOrganizationsAndAssignToAccount(IAccount account,
            IEnumerable<KE.API.AbonentsService.Organizatons.OrganizationInfo> organizationInformations,
            IEnumerable<KE.API.AbonentsService.OrganizationStatInfo.OrganizationStatInfo> organizationStatInfos,
            PFROrganizationList pfrOrganizations,
            IDictionary<Guid, OrganizationFssRequisites> fssRequisites,
            IDictionary<Guid, OrganizationSfrRequisites> sfrRequisites)
        {
            var organizations = organizationsFactory.Create(account, organizationInformations, organizationStatInfos, fssRequisites, sfrRequisites);
            account.FnsOrganizations.Update(hibernateService, account, organizations);
            var pfrOrganizationsCollection = pfrOrganizationsFactory.Create(account, pfrOrganizations);
            account.PfrOrganizations.Update(hibernateService, account, pfrOrganizationsCollection);
            hibernateService.Save(account);
        }

        private readonly INHibernateService hibernateService;
        private readonly ICertificateManager certificateManager;
        private readonly IOrganizationsFactory organizationsFactory;
        private readonly IPfrOrganizationsFactory pfrOrganizationsFactory;

        /// <summary>
        /// Uses one shared logger named Core for all instances.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("Core");
    }
}
