/*
 * Persistence steps that follow building an AccountDescription: refreshing the PFR inspection list
 * from the server, creating or updating the stored account, and updating organization sign
 * certificates. Each method works from a description. SaveOrganizationsSignCertificates also needs
 * an account that is already saved, such as the one SaveOrUpdateAccount returns.
 */
using System;
using System.Linq;
using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;
using Kontur.LandaNex.Api.Client.V1.ControllingUnits.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class AccountGettingTools : IAccountGettingTools
    {
        public AccountGettingTools([NotNull] IAccountManager accountManager, [NotNull] IPFRSubjectManager pfrSubjectManager, [NotNull] IOrganizationsManager organizationsManager, [NotNull] IKELiteApiClientFactory landaNexApiClientFactory)
        {
            this.accountManager = accountManager ?? throw new ArgumentNullException(nameof(accountManager));
            this.pfrSubjectManager = pfrSubjectManager ?? throw new ArgumentNullException(nameof(pfrSubjectManager));
            this.organizationsManager = organizationsManager ?? throw new ArgumentNullException(nameof(organizationsManager));
            this.landaNexApiClientFactory = landaNexApiClientFactory ?? throw new ArgumentNullException(nameof(landaNexApiClientFactory));
        }

        public void UpdateUpfrList(IAccountDescription accountDescription)
        {
            if (accountDescription == null)
                throw new ArgumentNullException(nameof(accountDescription));

            // The API client is created for the description's server name, certificate and ids;
            // that server name is the resolved host stored in the description.
            var account = new ServerAccount(accountDescription.ServerName, accountDescription.Certificate, accountDescription.PortalUserId, accountDescription.AbonentId, accountDescription.UserId);
            // Fetches PFR controlling units with Find(ControllingUnitType.Pfr, false) and passes
            // the whole response to the PFR subject manager, which updates the stored inspections.
            var pfrOrgDtoServer = landaNexApiClientFactory.CreateFor(account)
                                                        .V1.ControllingUnitsClient.Find(ControllingUnitType.Pfr, false);
            pfrSubjectManager.UpdatePfrInspections(pfrOrgDtoServer);
        }

        /// <summary>
        /// Returns the created or updated account from the manager. Create and Update take disabled
        /// at different positions, so check the argument order whenever either call changes.
        /// </summary>
        public IAccount SaveOrUpdateAccount(IAccountDescription accountDataToPersist, IAccount accountInDBToUpdate)
        {
            if (accountDataToPersist == null)
                throw new ArgumentNullException(nameof(accountDataToPersist));

            // A null database account means nothing compatible was found, so a new record is
            // created; new accounts are created enabled.
            if (accountInDBToUpdate == null)
            {
                return accountManager.Create(accountDataToPersist.AbonentId, accountDataToPersist.UserId, accountDataToPersist.PortalUserId, accountDataToPersist.HeadOrgId, accountDataToPersist.ServerName, accountDataToPersist.GroupName, accountDataToPersist.Certificate, accountDataToPersist.Organizations, accountDataToPersist.OrganizationStats, accountDataToPersist.PfrOrganizationList, accountDataToPersist.OrganizationsFssRequisites, accountDataToPersist.OrganizationsSfrRequisites, disabled: false);
            }
            // On update the MRI code is taken from the stored account, not the description,
            // because the server data carries none; disabled is forced to false on every update.
            return accountManager.Update(accountInDBToUpdate, accountDataToPersist.AbonentId, accountDataToPersist.UserId, accountDataToPersist.PortalUserId, accountDataToPersist.HeadOrgId, accountDataToPersist.ServerName, accountDataToPersist.GroupName, accountDataToPersist.Certificate, disabled: false, accountDataToPersist.Organizations, accountDataToPersist.OrganizationStats, accountDataToPersist.PfrOrganizationList, accountDataToPersist.OrganizationsFssRequisites, accountDataToPersist.OrganizationsSfrRequisites, accountInDBToUpdate.MriCode);
        }

        /// <summary>
        /// Collects the sign certificates reported for the description's organizations and hands
        /// them to the organizations manager, together with the saved account's FNS organizations
        /// and its certificate.
        /// </summary>
        public void SaveOrganizationsSignCertificates(IAccount savedAccount, IAccountDescription accountDescription)
        {
            if (savedAccount == null)
                throw new ArgumentNullException(nameof(savedAccount));

            if (accountDescription == null)
                throw new ArgumentNullException(nameof(accountDescription));

            // Organizations without a sign certificate are skipped. Guid.Parse throws
            // FormatException for an id that is not a Guid, and ToDictionary throws
            // ArgumentException if two organizations share an id.
            var savedOrganizationCertificates = accountDescription.Organizations.Where(org => org.SignCertificate != null)
                                                                                .ToDictionary(org => Guid.Parse(org.Id), org => org.SignCertificate);
            // The stored organizations come from the saved account, not from the description, so
            // the manager receives the database records alongside the server certificates.
            var organizationsInDB = savedAccount.FnsOrganizations.GetAll();
            // The certificate passed is the saved account's, not the description's.
            organizationsManager.UpdateAllOrganizationsSignCertificates(organizationsInDB, savedOrganizationCertificates, savedAccount.Certificate);
        }

        private readonly IAccountManager accountManager;
        private readonly IKELiteApiClientFactory landaNexApiClientFactory;
        private readonly IOrganizationsManager organizationsManager;
        private readonly IPFRSubjectManager pfrSubjectManager;
    }
}
