/*
 * Decides whether a stored account still matches the server, and runs the account update again
 * when it does not. Update and Validate both go through the action executer, keyed by an action
 * kind and the account id. The action behind Validate first compares the stored account with live
 * data for head organization, host, portal user, main organization and group name. Any single
 * difference triggers a full update that uses the stored server name, certificate and MRI code.
 */
using System;
using KE.API.AbonentsService.Organizatons;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Organizations.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class AccountValidator : IAccountValidator
    {
        public AccountValidator([NotNull] IOncePerRuntimeActionExecuter actionExecuter, [NotNull] IAccountUpdateService accountUpdateService, [NotNull] IWebTransportFactory webTransportFactory, [NotNull] IOrganizationInfoProvider organizationInfoProvider, [NotNull] IKELiteApiClientFactory landaNexApiClientFactory, [NotNull] IPortalUserGetter portalUserGetter)
        {
            this.actionExecuter = actionExecuter ?? throw new ArgumentNullException(nameof(actionExecuter));
            this.accountUpdateService = accountUpdateService ?? throw new ArgumentNullException(nameof(accountUpdateService));
            this.webTransportFactory = webTransportFactory ?? throw new ArgumentNullException(nameof(webTransportFactory));
            this.organizationInfoProvider = organizationInfoProvider ?? throw new ArgumentNullException(nameof(organizationInfoProvider));
            this.landaNexApiClientFactory = landaNexApiClientFactory ?? throw new ArgumentNullException(nameof(landaNexApiClientFactory));
            this.portalUserGetter = portalUserGetter ?? throw new ArgumentNullException(nameof(portalUserGetter));
        }

        public void Update(IAccount account)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            // The lambda runs the update unconditionally; whether and how often it runs is left to
            // the executer for UpdateAccount and this account id.
            actionExecuter.Execute(OncePerRuntimeAction.UpdateAccount, account.Id, () => accountUpdateService.Update(account, account.ServerName, account.Certificate, account.MriCode));
        }

        public void Validate(IAccount account)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            actionExecuter.Execute(OncePerRuntimeAction.ValidateAccount, account.Id, () => ValidateAccount(account));
        }

        private void ValidateAccount(IAccount account)
        {
            if (AccountNeedsToBeUpdated(account))
                accountUpdateService.Update(account, account.ServerName, account.Certificate, account.MriCode);
        }

        /// <summary>
        /// The checks run in order and return at the first difference, so later remote calls happen
        /// only when earlier checks pass; a missing head organization returns true before any call
        /// is made.
        /// </summary>
        private bool AccountNeedsToBeUpdated(IAccount account)
        {
            var headOrganization = account.FindHeadOrganization();
            if (headOrganization == null)
                return true;
            var actualServerName = GetActualServerName(account);
            // Host names compare ignoring case, so 'Host' and 'host' count as equal.
            if (!account.ServerName.EqualsIgnoreCase(actualServerName))
                return true;
            var actualPortalUserId = portalUserGetter.Get(account);
            if (account.PortalUserId != actualPortalUserId)
                return true;
            // Looks up the organization with the stored head's id in live data, then checks that
            // it is still main and has the same InnKppInnFl.
            var mainOrg = GetActualOrganization(account, headOrganization.OrganizationId);
            if (HeadHasChanged(mainOrg, headOrganization))
                return true;
            var actualGroupName = GetActualGroupName(account);
            // Blank and null group names count as the same, so a stored null with an actual ''
            // needs no update. A non-blank stored name is compared with case-sensitive !=, so 'A'
            // against 'a' triggers an update.
            if (string.IsNullOrWhiteSpace(account.GroupName))
            {
                if (!string.IsNullOrWhiteSpace(actualGroupName))
                    return true;
            }
            else if (account.GroupName != actualGroupName)
                return true;
            return false;
        }

        private string GetActualServerName(IAccount account)
        {
            return webTransportFactory.CreateActualAbonentHostGetter(account).Get(account.AbonentId, account.UserId, account.ServerName);
        }

        private OrganizationInfo GetActualOrganization(IAccount account, Guid id)
        {
            return organizationInfoProvider.Get(account, id);
        }

        private string GetActualGroupName(IAccount account)
        {
            // Fetches the whole account by its key only to read GroupName.
            return landaNexApiClientFactory.CreateFor(account).V1.AccountsClient.GetAccount(account.GetAccountKey()).GroupName;
        }

        /// <summary>
        /// True when the live organization is no longer flagged as main, or when its InnKppInnFl
        /// differs from the stored one, ignoring case.
        /// </summary>
        private bool HeadHasChanged(OrganizationInfo mainOrg, IOrganization headOrganization)
        {
            return !mainOrg.Details.IsMainOrg || !string.Equals(headOrganization.InnKppInnFl, mainOrg.Details.InnKppInnFl, StringComparison.InvariantCultureIgnoreCase);
        }

        private readonly IOncePerRuntimeActionExecuter actionExecuter;
        private readonly IAccountUpdateService accountUpdateService;
        private readonly IKELiteApiClientFactory landaNexApiClientFactory;
        private readonly IOrganizationInfoProvider organizationInfoProvider;
        private readonly IPortalUserGetter portalUserGetter;
        private readonly IWebTransportFactory webTransportFactory;
    }
}
