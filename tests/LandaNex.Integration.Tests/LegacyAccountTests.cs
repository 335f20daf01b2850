/*
 * Checks accounts through the legacy COM classes on the shared installation: a ConfiguratorManager
 * reports whether configuration is needed, and a separately initialized LandaNexCoreCOMAdapter
 * lists the accounts that the app's account service creates and disables. The app is initialized
 * first, because the account is made through it, and is shut down in finally so that a later test
 * can start it again.
 */
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Data;
using Xunit;

namespace LandaNex.Integration.Tests
{
    /// <summary>Accounts through the legacy COM classes: _LandaNexCore's account lists and ConfiguratorManager.</summary>
    public class LegacyAccountTests : IClassFixture<LandaNexAppTests.Installation>
    {
        public LegacyAccountTests(LandaNexAppTests.Installation installation)
        {
            this.installation = installation;
        }

        [Fact]
        public void ConfiguratorNeedsConfigurationUntilAnAccountIsActiveAndTheCoreListsAccountsByOrganization()
        {
            var app = LandaNexApp.GetLandaNexApp();
            app.Initialize(ClientId, ClientVersion);
            try
            {
#pragma warning disable 618
                // ConfiguratorManager is marked obsolete, so warning 618 is silenced only around
                // its construction.
                var configurator = new ConfiguratorManager();
#pragma warning restore 618
                // No account exists yet, so configuration is needed; once TestAccount.Create has
                // made the certificate's account, the same instance reports false.
                Assert.True(configurator.NeedConfiguration());
                var account = TestAccount.Create(app, installation.Host);
                Assert.False(configurator.NeedConfiguration());

                // The legacy core is initialized on its own after the app and lists the account
                // the app created.
                var legacyCore = new LandaNexCoreCOMAdapter();
                legacyCore.Initialize(ClientId, ClientVersion);
                var active = legacyCore.GetActiveAccounts().Cast<_Account>().Single();
                Assert.Equal(account.Title, active.Title);
                Assert.Equal(installation.Host.ServerName, active.ServerName);
                Assert.False(active.Disabled);
                Assert.Single(active.Organizations);
                Assert.Equal(account.Title, legacyCore.GetActiveAccountsByOrganization(TestAccount.Inn, TestAccount.Kpp).Cast<_Account>().Single().Title);
                // The same INN with a KPP that no account has matches nothing, so the lookup uses
                // both values.
                Assert.Empty(legacyCore.GetActiveAccountsByOrganization(TestAccount.Inn, "770201001"));

                // Disabling the account through the app's account service drops it from the active
                // list while GetAllAccounts still returns it, flagged Disabled, and configuration
                // is needed again.
                TestAccount.Service(app).SetAccountEnabled(account.Id, false);
                Assert.Empty(legacyCore.GetActiveAccounts());
                Assert.True(legacyCore.GetAllAccounts().Cast<_Account>().Single().Disabled);
                Assert.True(configurator.NeedConfiguration());
            }
            finally
            {
                app.Shutdown();
            }
        }

        private const string ClientId = "LandaNex.Integration.Tests";
        private const string ClientVersion = "1.0";

        private readonly LandaNexAppTests.Installation installation;
    }
}
