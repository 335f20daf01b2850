/*
 * Sends an organization's new signing certificate to the remote organizations API and then mirrors
 * it locally. Each internal id is resolved to an organization, and the serialized certificate is
 * sent as that organization's certificate. The local sign certificate and the account's FNS
 * organization list are then updated. SaveSafely handles many pairs and logs failures per pair,
 * while Save handles one and lets exceptions through.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client.V1.Common.POCOs;
using Kontur.LandaNex.Api.Client.V1.Organizations;
using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;
using log4net;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class SignCertificateSaver : ISignCertificateSaver
    {
        private readonly IOrganizationsManager organizationsManager;
        private readonly INHibernateService hibernateService;
        private readonly IKELiteApiClientFactory landaNexApiClientFactory;
        private readonly ILog log = LogManager.GetLogger("Core");

        public SignCertificateSaver([NotNull] IOrganizationsManager organizationsManager, [NotNull] INHibernateService hibernateService, [NotNull] IKELiteApiClientFactory landaNexApiClientFactory)
        {
            this.organizationsManager = organizationsManager ?? throw new ArgumentNullException(nameof(organizationsManager));
            this.hibernateService = hibernateService ?? throw new ArgumentNullException(nameof(hibernateService));
            this.landaNexApiClientFactory = landaNexApiClientFactory ?? throw new ArgumentNullException(nameof(landaNexApiClientFactory));
        }

        public void SaveSafely(IEnumerable<KeyValuePair<Guid, Certificate>> certificates, IAccount account)
        {
            // One API client is created for the account and reused for every pair.
            var organizationsClient = landaNexApiClientFactory.CreateFor(account).V1.OrganizationsClient;
            foreach (var pair in certificates)
            {
                var internalOrganizationId = pair.Key;
                var certificate = pair.Value;
                var abonentId = account.AbonentId;
                var userId = account.UserId;
                // A failure for one organization is logged and the loop moves on, so the other
                // pairs are still saved.
                try
                {
                    SaveOrganization(organizationsClient, account, certificate, internalOrganizationId);
                }
                catch (Exception ex)
                {
                    // The entry records the internal org id, user@abonent, the account and the
                    // certificate serial number.
                    log.Error($"Ошибка при обновлении сертификата дочки internalOrgId:{internalOrganizationId} u@A:{userId}@{abonentId} account:{account.ToUIString()} cert:{certificate.SerialNumber}", ex);
                }
            }
        }

        public void Save(Guid orgInternalId, Certificate certificate, IAccount account)
        {
            var organizationsClient = landaNexApiClientFactory.CreateFor(account).V1.OrganizationsClient;
            SaveOrganization(organizationsClient, account, certificate, orgInternalId);
        }

        private void SaveOrganization(IOrganizationsClient organizationsClient, IAccount account, Certificate certificate, Guid internalOrganizationId)
        {
            var organization = organizationsManager.GetOrganization(internalOrganizationId);
            var rawData = certificate.Serialize();
            // The remote change is sent first. If it throws, neither local update runs, but if a
            // local update fails, the remote side already holds the new certificate.
            organizationsClient.ChangeOrganization(account.GetAccountKey(), organization.OrganizationId, new OrganizationDto
            {
                Certificate = new CertificateDto
                {
                    RawData = rawData
                }
            });
            organizationsManager.UpdateOrganizationSignCertificate(organization, certificate);
            // Adds or updates the organization in the account's FNS organization list through the
            // hibernate service.
            account.FnsOrganizations.AddOrUpdate(hibernateService, account, organization);
        }
    }
}
