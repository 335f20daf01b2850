/*
 * Wraps account operations so that each call runs in its own session container, which is taken
 * from the factory and disposed before returning. Writes go through a committed container obtained
 * with false, and reads go through a plain session container. Creation goes to
 * IAccountServiceObsolete and server refresh goes to IAccountUpdateService, while the other
 * updates and the queries go to IAccountManager.
 */
using System;


using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

using RoboContainer.Core;
using RoboContainer.Infection;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    /// <summary>
    /// The container is told never to reuse an instance, so each resolution builds a new one.
    /// </summary>
    [Plugin(ReusePluggable = ReusePolicy.Never)]
    public class AccountUtility : IAccountUtility
    {
        private readonly ISessionContainerFactory sessionFactory;

        /// <summary>
        /// Resolves the factory from the global KEContainer instance, so that container must be set
        /// up before this constructor runs.
        /// </summary>
        [DeleteAfterContainerFinalyEmbeded]
        public AccountUtility()
            : this(KEContainer.Instance.Get<ISessionContainerFactory>())
        {
        }

        /// <summary>
        /// The constructor the container uses to inject the factory.
        /// </summary>
        [ContainerConstructor]
        public AccountUtility(ISessionContainerFactory sessionFactory)
        {
            this.sessionFactory = sessionFactory;
        }

        /// <summary>
        /// Returns one account, created or updated for the given server and certificate by the
        /// obsolete account service.
        /// </summary>
        public IAccount CreateAccountFromServer(string serverName, Cryptography.Certificate certificate)
        {
            using (var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
                return
                    sessionContainer.Get<IAccountServiceObsolete>().CreateOrUpdateAccount(serverName, certificate);
        }

        /// <summary>
        /// Plural counterpart of CreateAccountFromServer that returns the array of accounts the
        /// service creates for the server and certificate.
        /// </summary>
        public IAccount[] CreateAccountsFromServer(string serverName, Cryptography.Certificate certificate)
        {
            using (var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
                return sessionContainer.Get<IAccountServiceObsolete>().CreateAccounts(serverName, certificate);
        }

        /// <summary>
        /// Feeds the account's own stored ServerName, Certificate and MriCode back to the update
        /// service, so the refresh uses whatever values the account currently holds.
        /// </summary>
        public void UpdateAccountFromServer(IAccount account)
        {
            using (var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
                sessionContainer.Get<IAccountUpdateService>().Update(account, account.ServerName, account.Certificate, account.MriCode);
        }

        /// <summary>
        /// Each Update overload, including the large one below, changes a different set of fields
        /// through IAccountManager in a committed container.
        /// </summary>
        public void Update(IAccount account, string mriCode, bool disabled)
        {
            using (var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
                sessionContainer.Get<IAccountManager>().Update(account, mriCode, disabled);
        }

        public void Update(IAccount account, TelnoVik.GARLENOR.Cryptography.Certificate certificate)
        {
            using (var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
                sessionContainer.Get<IAccountManager>().Update(account, certificate);
        }

        /// <summary>
        /// Works by internal id, so no loaded account object is needed.
        /// </summary>
        public void Update(Guid accountInternalId, bool disabled)
        {
            using (var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
                sessionContainer.Get<IAccountManager>().Update(accountInternalId, disabled);
        }

        /// <summary>
        /// GetAccounts, GetActiveAccounts and GetAllIncludingHeadless differ only in the manager
        /// query they call; each opens a plain session container.
        /// </summary>
        public IAccount[] GetAccounts()
        {
            using (var sessionContainer = sessionFactory.GetSessionContainer())
                return sessionContainer.Get<IAccountManager>().GetAll();
        }

        public IAccount[] GetActiveAccounts()
        {
            using (var sessionContainer = sessionFactory.GetSessionContainer())
                return sessionContainer.Get<IAccountManager>().GetAllActive();
        }

        public IAccount[] GetAllIncludingHeadless()
        {
            using (var sessionContainer = sessionFactory.GetSessionContainer())
                return sessionContainer.Get<IAccountManager>().GetAllIncludingHeadless();
        }

        /// <summary>
        /// FindAccount and GetAccount both look up by id; how each one handles a missing id depends
        /// on the manager.
        /// </summary>
        public IAccount FindAccount(Guid accountId)
        {
            using (var sessionContainer = sessionFactory.GetSessionContainer())
                return sessionContainer.Get<IAccountManager>().FindAccount(accountId);
        }

        public IAccount GetAccount(Guid accountId)
        {
            using (var sessionContainer = sessionFactory.GetSessionContainer())
                return sessionContainer.Get<IAccountManager>().GetAccount(accountId);
        }

        /// <summary>
        /// Writes the full account state in a single committed container, so it all goes through
        /// one session: identifiers, server, group, certificate, flag, organizations, their stats,
        /// the PFR list, the per-organization FSS and SFR requisites keyed by Guid, and the MRI
        /// code.
        /// </summary>
        public void Update(IAccount account, Guid abonentId, Guid userId, Guid portalUserId, Guid headOrgId,
                           string serverName,
                           string groupName, Cryptography.Certificate certificate,
                           bool disabled,
                           KE.API.AbonentsService.Organizatons.OrganizationInfo[] organizations,
                           KE.API.AbonentsService.OrganizationStatInfo.OrganizationStatInfo[] organizationStats,
                           Data.DocumentCirculations.PFRReport.Registration.PFROrganizationList pfrOrganizationList,
                           System.Collections.Generic.IDictionary<Guid, OrganizationFssRequisites> organizationFssRequisites,
                           System.Collections.Generic.IDictionary<Guid, OrganizationSfrRequisites> organizationSfrRequisites,
                           string mriCode)
        {
            using (var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
                sessionContainer.Get<IAccountManager>().Update(account, abonentId, userId, portalUserId, headOrgId, serverName,
                                                               groupName, certificate, disabled, organizations, organizationStats,
                                                               pfrOrganizationList, organizationFssRequisites, organizationSfrRequisites, mriCode);
        }
    }
}
