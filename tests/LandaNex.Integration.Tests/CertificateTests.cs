/*
 * Integration tests of certificate handling through both LandaNexApp and LandaNexCoreCOMAdapter,
 * using the certificate files in the user/my folder under CRYPTOAPI_STANDIN_DIR. The adapter must
 * be initialized before ValidateOwnCertificate. Validation succeeds with one file of the account's
 * certificate in that folder and fails with none or two. The second test changes that folder for
 * its cases and restores it in finally, because the store is shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Data;
using Xunit;

namespace LandaNex.Integration.Tests
{
    /// <summary>
    /// Certificates: an account's certificate descriptor, the legacy core's ValidateOwnCertificate and
    /// ShowCertificate, against the user's personal store of the CryptoAPI stand-in.
    /// </summary>
    public class CertificateTests : IClassFixture<LandaNexAppTests.Installation>
    {
        public CertificateTests(LandaNexAppTests.Installation installation)
        {
            this.installation = installation;
        }

        [Fact]
        public void TheAccountsCertificateIsDescribedValidatedAndShown()
        {
            var app = LandaNexApp.GetLandaNexApp();
            app.Initialize(ClientId, ClientVersion);
            try
            {
                // The descriptor's Content must equal TestAccount.Certificate byte for byte, with
                // Base64Content its Base64 form. Its validity window must contain the current
                // time.
                var certificate = TestAccount.Create(app, installation.Host).Certificate;
                Assert.Equal(TestAccount.Thumbprint, certificate.Thumbprint);
                Assert.Equal("Тест Подписант", certificate.OwnerName);
                Assert.Equal(TestAccount.Certificate, certificate.Content);
                Assert.Equal(Convert.ToBase64String(TestAccount.Certificate), certificate.Base64Content);
                Assert.True(certificate.ValidFrom < DateTime.Now && DateTime.Now < certificate.ValidTo);

                // The COM adapter is a second entry point. It is initialized with the same client
                // id while the app is still running and sees the account created above.
                var legacyCore = new LandaNexCoreCOMAdapter();
                legacyCore.Initialize(ClientId, ClientVersion);
                legacyCore.ValidateOwnCertificate();
                var own = legacyCore.GetActiveAccounts().Cast<_Account>().Single().GetCertificate();
                Assert.Equal(TestAccount.Certificate, own.Content);
                // Without a display the stand-in's certificate window writes to standard error instead of waiting for a click.
                var display = Environment.GetEnvironmentVariable("DISPLAY");
                // DISPLAY is cleared only for the ShowCertificate call and put back in finally.
                // Setting it to null removes the variable for the process.
                Environment.SetEnvironmentVariable("DISPLAY", null);
                try
                {
                    legacyCore.ShowCertificate(own, "Сертификат пользователя");
                }
                finally
                {
                    Environment.SetEnvironmentVariable("DISPLAY", display);
                }
            }
            finally
            {
                app.Shutdown();
            }
        }

        [Fact]
        public void ValidateOwnCertificateFailsWhenThePersonalStoreHasNoneOrTwoOfTheAccountsCertificate()
        {
            var app = LandaNexApp.GetLandaNexApp();
            app.Initialize(ClientId, ClientVersion);
            // The folder path is computed before try so that finally can repair the folder
            // whatever fails.
            var my = Path.Combine(Environment.GetEnvironmentVariable("CRYPTOAPI_STANDIN_DIR"), "user", "my");
            try
            {
                TestAccount.Create(app, installation.Host);
                var legacyCore = new LandaNexCoreCOMAdapter();
                // Before Initialize, validation throws CoreInitializationException.
                Assert.Throws<CoreInitializationException>(() => legacyCore.ValidateOwnCertificate());
                legacyCore.Initialize(ClientId, ClientVersion);

                // With the account's file moved aside, no matching certificate remains. The file
                // is moved back before the next case so that each case changes only one thing.
                File.Move(Path.Combine(my, "account.cer"), Path.Combine(my, "account.cer.aside"));
                Assert.Contains("не найден среди личных сертификатов", Assert.Throws<Exception>(() => legacyCore.ValidateOwnCertificate()).Message);
                File.Move(Path.Combine(my, "account.cer.aside"), Path.Combine(my, "account.cer"));

                // A second copy of the same certificate makes the match ambiguous; finally deletes
                // the copy.
                File.Copy(Path.Combine(my, "account.cer"), Path.Combine(my, "account-copy.cer"));
                Assert.Contains("неоднозначно", Assert.Throws<Exception>(() => legacyCore.ValidateOwnCertificate()).Message);
            }
            finally
            {
                // The file is moved back only if an assertion failed before the move back.
                // File.Delete does not throw when the copy was never made.
                if(File.Exists(Path.Combine(my, "account.cer.aside")))
                    File.Move(Path.Combine(my, "account.cer.aside"), Path.Combine(my, "account.cer"));
                File.Delete(Path.Combine(my, "account-copy.cer"));
                app.Shutdown();
            }
        }

        private const string ClientId = "LandaNex.Integration.Tests";
        private const string ClientVersion = "1.0";

        private readonly LandaNexAppTests.Installation installation;
    }
}
