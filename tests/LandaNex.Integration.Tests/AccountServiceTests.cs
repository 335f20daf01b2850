/*
 * Integration tests of the account service, run against the test server held by the shared
 * Installation fixture. Each test initializes the process-wide LandaNexApp with this class's
 * client id and version and reaches accounts through the TestAccount helpers. It calls Shutdown in
 * finally, so the app is shut down even when an assertion fails. The first test takes one account
 * through creation, lookup, disabling, MRI code, server sync and certificate change. The second
 * checks that unknown ids and certificates fail, and the third is a pure mapping check that needs
 * no app.
 */
using System;
using System.Linq;
using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;
using Newtonsoft.Json.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Organizations;
using TelnoVik.GARLENOR.LandaNex.Integration;
using Xunit;

namespace LandaNex.Integration.Tests
{
    /// <summary>Accounts through AccountService as LandaNexApp hands it out.</summary>
    public class AccountServiceTests : IClassFixture<LandaNexAppTests.Installation>
    {
        /// <summary>
        /// xUnit creates the fixture once for the class and passes the same Installation to every
        /// test instance.
        /// </summary>
        public AccountServiceTests(LandaNexAppTests.Installation installation)
        {
            this.installation = installation;
        }

        [Fact]
        public void CreateByCertificateListFindDisableEnableSetTaxOfficeSyncChangeCertificateAndCreateTheRest()
        {
            var app = LandaNexApp.GetLandaNexApp();
            app.Initialize(ClientId, ClientVersion);
            try
            {
                var service = TestAccount.Service(app);
                var created = TestAccount.Create(app, installation.Host);
                Assert.True(created.Enabled);
                Assert.Equal(TestAccount.Inn, created.Login);
                Assert.Equal(installation.Host.ServerName, created.ServerName);
                Assert.Equal(TestAccount.Thumbprint, created.Certificate.Thumbprint);
                var organization = created.GetOrganizations().Single();
                Assert.Equal(TestAccount.Inn, organization.Inn);
                Assert.Equal(TestAccount.Kpp, organization.Kpp);
                Assert.Equal(created.Id, service.GetActiveAccounts().Single().Id);
                Assert.Equal(created.Id, service.FindAccountById(created.Id).Id);

                // Disabling hides the account from GetActiveAccounts, but GetAllAccounts still
                // returns it with Enabled false.
                service.SetAccountEnabled(created.Id, false);
                Assert.Empty(service.GetActiveAccounts());
                Assert.False(service.GetAllAccounts().Single().Enabled);
                service.SetAccountEnabled(created.Id, true);
                // The MRI code is checked on an account read again by id, so the value must
                // persist through the service and not only sit on a descriptor.
                service.SetAccountMriCode(created.Id, "7701");
                var account = service.FindAccountById(created.Id);
                Assert.True(account.Enabled);
                Assert.Equal("7701", account.MriCode);

                // The server's stored record is edited directly, under the store's Sync lock. The
                // sync must then carry the new fullName into the organization's Title.
                var onServer = installation.Host.Store.Accounts.Single();
                lock(installation.Host.Store.Sync)
                    onServer["organizations"][0]["fullName"] = "ООО \"Тест-2\"";
                service.SyncAccountWithServer(created.Id);
                Assert.Equal("ООО \"Тест-2\"", service.FindAccountById(created.Id).GetOrganizations().Single().Title);

                // After the certificate is changed by thumbprint, re-reading the account must
                // report the second certificate.
                service.SetAccountCertificate(created.Id, TestAccount.SecondThumbprint);
                Assert.Equal(TestAccount.SecondThumbprint, service.FindAccountById(created.Id).Certificate.Thumbprint);

                // Another user of the certificate on the server: CreateAccounts makes only the account not made yet.
                TestAccount.AddToServer(installation.Host);
                // The single returned account has an id other than created.Id, and the total
                // becomes two, so the existing account is neither duplicated nor returned.
                Assert.NotEqual(created.Id, service.CreateAccounts(installation.Host.ServerName, TestAccount.Thumbprint).Single().Id);
                Assert.Equal(2, service.GetAllAccounts().Count);
            }
            finally
            {
                app.Shutdown();
            }
        }

        [Fact]
        public void UnknownIdsAndCertificatesFail()
        {
            var app = LandaNexApp.GetLandaNexApp();
            app.Initialize(ClientId, ClientVersion);
            try
            {
                var service = TestAccount.Service(app);
                // A thumbprint made up by the test must make CreateAccount throw
                // IntegrationApplicationException carrying the certificate-not-found message.
                var noCertificate = Assert.Throws<IntegrationApplicationException>(() => service.CreateAccount(installation.Host.ServerName, "", "", new string('0', 40)));
                Assert.Contains("Сертификат не найден", noCertificate.Message);
                // A certificate of the store the server has no account for.
                Assert.Throws<IntegrationApplicationException>(() => service.CreateAccount(installation.Host.ServerName, "", "", TestAccount.SecondThumbprint));

                // ToString("N") gives 32 hex digits without hyphens, a well-formed id that no
                // account has. FindAccountById returns null for it but throws for text that is not
                // an id. Each of the four changes below must throw with the user-not-found
                // message.
                var unknownId = Guid.NewGuid().ToString("N");
                Assert.Null(service.FindAccountById(unknownId));
                Assert.Throws<IntegrationApplicationException>(() => service.FindAccountById("no id"));
                foreach(var change in new Action[]
                    {
                        () => service.SetAccountEnabled(unknownId, true),
                        () => service.SetAccountMriCode(unknownId, "7701"),
                        () => service.SetAccountCertificate(unknownId, TestAccount.Thumbprint),
                        () => service.SyncAccountWithServer(unknownId)
                    })
                    Assert.Contains("Не удается найти пользователя", Assert.Throws<IntegrationApplicationException>(change).Message);
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>A synced organization's PFR requisites with an agreement number but no registration numbers.</summary>
        [Fact]
        public void PfrRequisitesWithAnAgreementButNoRegistrationNumbersAreTaken()
        {
            // CreateOrDefault gets a DTO whose PfrRequisites carry only an agreement number. The
            // result keeps that number and leaves RegNumbers null rather than empty.
            var requisites = new OrganizationPfrRequisitesCreator().CreateOrDefault(new OrganizationDto {PfrRequisites = new PfrRequisites {AgreementNumber = "12"}});
            Assert.Equal("12", requisites.DataFromAgreement.AgreementNumber);
            Assert.Null(requisites.DataFromAgreement.RegNumbers);
        }

        /// <summary>
        /// The client id and version given to every Initialize call in this class.
        /// </summary>
        private const string ClientId = "LandaNex.Integration.Tests";
        private const string ClientVersion = "1.0";

        private readonly LandaNexAppTests.Installation installation;
    }
}
