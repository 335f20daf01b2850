/*
 * Turns an account returned by the server into an AccountDescription. It requests that account
 * again through the API client to get its organizations and group name, asks the web transport for
 * the host now serving the abonent, and hands the same refreshed account data to five extractors
 * for organization, statistics, PFR, FSS and SFR data. Both remote calls go to the server named by
 * the caller, and the resolved host ends up only in the description.
 */
using System;
using System.Linq;
using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;
using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using LandaNex.Common.Tools.Exceptions;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class AccountDescriptionService : IAccountDescriptionService
    {
        public AccountDescriptionService([NotNull] IWebTransportFactory webTransportFactory, [NotNull] IKELiteApiClientFactory landaNexApiClientFactory, [NotNull] IOrganizationInfosExtractor organizationInfosExtractor, [NotNull] IOrganizationStatInfosExtractor organizationStatInfosExtractor, [NotNull] IPFROrganizationListExtractor pfrOrganizationListExtractor, [NotNull] IOrganizationsFssRequisitesExtractor organizationsFssRequisitesExtractor, [NotNull] IOrganizationsSfrRequisitesExtractor organizationsSfrRequisitesExtractor)
        {
            this.webTransportFactory = webTransportFactory ?? throw new ArgumentNullException(nameof(webTransportFactory));
            this.landaNexApiClientFactory = landaNexApiClientFactory ?? throw new ArgumentNullException(nameof(landaNexApiClientFactory));
            this.organizationInfosExtractor = organizationInfosExtractor ?? throw new ArgumentNullException(nameof(organizationInfosExtractor));
            this.organizationStatInfosExtractor = organizationStatInfosExtractor ?? throw new ArgumentNullException(nameof(organizationStatInfosExtractor));
            this.pfrOrganizationListExtractor = pfrOrganizationListExtractor ?? throw new ArgumentNullException(nameof(pfrOrganizationListExtractor));
            this.organizationsFssRequisitesExtractor = organizationsFssRequisitesExtractor ?? throw new ArgumentNullException(nameof(organizationsFssRequisitesExtractor));
            this.organizationsSfrRequisitesExtractor = organizationsSfrRequisitesExtractor ?? throw new ArgumentNullException(nameof(organizationsSfrRequisitesExtractor));
        }

        /// <summary>
        /// Example: with server name 'a' and a host getter that reports 'b', the returned
        /// description has ServerName 'b', while both API requests here were made against 'a'.
        /// </summary>
        public IAccountDescription GetAccountDescription(string serverName, Certificate certificate, AccountDto accountDto)
        {
            if (serverName == null)
                throw new ArgumentNullException(nameof(serverName));
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));
            if (accountDto == null)
                throw new ArgumentNullException(nameof(accountDto));

            // Both objects take their ids from the incoming dto, so the description's key keeps
            // those ids even though the refreshed dto is used for everything else.
            var serverAccount = new ServerAccount(serverName, certificate, accountDto.PortalUserId, accountDto.AbonentId, accountDto.UserId);
            var accountKey = new AccountKey(accountDto.PortalUserId, accountDto.AbonentId, accountDto.UserId);
            var accountDtoWithOrg = GetAccountDtoWithOrgs(serverAccount, accountKey);
            // The abonent and user ids for the host lookup come from the refreshed dto, and the
            // lookup needs serverAccount to build its transport.
            var actualServerName = GetActualServerName(serverAccount, accountDtoWithOrg.AbonentId, accountDtoWithOrg.UserId);
            // First throws InvalidOperationException if no organization is flagged as main; if
            // several are, the earliest in the list becomes HeadOrgId.
            var mainOrgId = accountDtoWithOrg.Organizations.First(x => x.IsMainOrg).Id;
            // Every extractor reads the same refreshed dto, so all five data sets reflect one
            // server response.
            var organizationInformations = organizationInfosExtractor.Extract(accountDtoWithOrg);
            var organizationStatInformations = organizationStatInfosExtractor.Extract(accountDtoWithOrg);
            var pfrOrganizationList = pfrOrganizationListExtractor.Extract(accountDtoWithOrg);
            var organizationsFssRequisites = organizationsFssRequisitesExtractor.Extract(accountDtoWithOrg);
            var organizationsSfrRequisites = organizationsSfrRequisitesExtractor.Extract(accountDtoWithOrg);
            // The certificate stored is the caller's, carried through serverAccount; GroupName
            // comes from the refreshed dto and may be null.
            return new AccountDescription(accountKey, actualServerName, accountDtoWithOrg.GroupName, serverAccount.Certificate, mainOrgId, organizationInformations, organizationStatInformations, pfrOrganizationList, organizationsFssRequisites, organizationsSfrRequisites);
        }

        /// <summary>
        /// Fetches the account by key through the V1 accounts client, using a client created for
        /// the given server account; this response supplies the organizations.
        /// </summary>
        private AccountDto GetAccountDtoWithOrgs(IServerAccount account, IAccountKey accountKey)
        {
            return landaNexApiClientFactory.CreateFor(account)
                                         .V1.AccountsClient
                                         .GetAccount(accountKey);
        }

        /// <summary>
        /// Asks the host getter built for this server account which server now handles the abonent
        /// and user, passing the known server name as well.
        /// </summary>
        private string GetActualServerName(IServerAccount serverAccount, Guid abonentId, Guid userId)
        {
            return webTransportFactory.CreateActualAbonentHostGetter(serverAccount).Get(abonentId, userId, serverAccount.ServerName);
        }

        private readonly IKELiteApiClientFactory landaNexApiClientFactory;
        private readonly IOrganizationInfosExtractor organizationInfosExtractor;
        private readonly IOrganizationStatInfosExtractor organizationStatInfosExtractor;
        private readonly IOrganizationsFssRequisitesExtractor organizationsFssRequisitesExtractor;
        private readonly IOrganizationsSfrRequisitesExtractor organizationsSfrRequisitesExtractor;
        private readonly IPFROrganizationListExtractor pfrOrganizationListExtractor;
        private readonly IWebTransportFactory webTransportFactory;
    }
}
