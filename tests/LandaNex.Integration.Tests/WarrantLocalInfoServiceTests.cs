using System;
using System.IO;
using System.Text;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using Xunit;

namespace LandaNex.Integration.Tests
{
    /// <summary>The local warrant (power of attorney) information of an account's organizations.</summary>
    public class WarrantLocalInfoServiceTests : IClassFixture<LandaNexAppTests.Installation>
    {
        public WarrantLocalInfoServiceTests(LandaNexAppTests.Installation installation)
        {
            this.installation = installation;
        }

        [Fact]
        public void AWarrantIsSetFoundReplacedFromAFileAndRemoved()
        {
            var app = LandaNexApp.GetLandaNexApp();
            app.Initialize(ClientId, "1.0");
            try
            {
                // The legal entity's account is used because its one main organization has the Inn
                // and Kpp constants below, so Set and Find address that organization.
                var accountId = TestAccount.CreateOfLegalEntity(app, installation.Host).Id;
                var service = (IWarrantLocalInfoService)app.GetService("WarrantLocalInfoService");
                service.Set(accountId, Inn, Kpp, true, Warrant("1167005"));
                var found = service.Find(accountId, Inn, Kpp);
                // Comparing tuples checks all four fields in one assertion and shows them together
                // on a mismatch.
                Assert.Equal((accountId, Inn, Kpp, true), (found.AccountId, found.Inn, found.Kpp, found.NeedWarrantFlag));
                Assert.Equal(Warrant("1167005"), found.WarrantContent);
                // GetAll holding a single record presumes no record is left over from elsewhere;
                // the Remove at the end restores an empty list.
                Assert.Equal(Inn, Assert.Single(service.GetAll()).Inn);

                var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
                File.WriteAllBytes(file, Warrant("1167005"));
                try
                {
                    // With the flag false the record keeps no content, even though the file holds
                    // an accepted warrant, as the Find below shows.
                    service.SetFromFile(accountId, Inn, Kpp, false, file);
                }
                finally
                {
                    // The temp file goes whether SetFromFile succeeds or throws.
                    File.Delete(file);
                }
                found = service.Find(accountId, Inn, Kpp);
                Assert.False(found.NeedWarrantFlag);
                Assert.Null(found.WarrantContent);

                // An organization the account lacks, and a warrant of the other kind, are refused.
                Assert.Contains("Организация не найдена", Assert.Throws<IntegrationApplicationException>(() => service.Set(accountId, Inn, "666302002", false, null)).Message);
                // Same organization, but the content is of another kind: the validator's
                // ArgumentException comes wrapped in IntegrationApplicationException.
                Assert.IsType<ArgumentException>(Assert.Throws<IntegrationApplicationException>(() => service.Set(accountId, Inn, Kpp, true, Warrant("1166005"))).InnerException);

                service.Remove(accountId, Inn, Kpp);
                Assert.Null(service.Find(accountId, Inn, Kpp));
                // The empty list is also what the second test's first assertion expects when it
                // runs after this one.
                Assert.Empty(service.GetAll());
            }
            finally
            {
                app.Shutdown();
            }
        }

        [Fact]
        public void UnknownAccountsAndContentsThatAreNoWarrantFail()
        {
            var app = LandaNexApp.GetLandaNexApp();
            app.Initialize(ClientId, "1.0");
            try
            {
                var service = (IWarrantLocalInfoService)app.GetService("WarrantLocalInfoService");
                // A fresh GUID is well formed but matches no account, unlike "account" below,
                // which fails to parse and gives a FormatException.
                var unknownAccount = Guid.NewGuid().ToString();
                Assert.Empty(service.GetAll());
                Assert.Null(service.Find(unknownAccount, Inn, Kpp));
                // Removing a record that does not exist does not throw.
                service.Remove(unknownAccount, Inn, Kpp);
                Assert.IsType<FormatException>(Assert.Throws<IntegrationApplicationException>(() => service.Find("account", Inn, Kpp)).InnerException);
                Assert.Throws<IntegrationApplicationException>(() => service.Set(unknownAccount, Inn, Kpp, true, Warrant("1167005")));
                // With the wrong kind of warrant, the refusal's inner exception is
                // ArgumentException here too, as it is for a known account.
                Assert.IsType<ArgumentException>(Assert.Throws<IntegrationApplicationException>(() => service.Set(unknownAccount, Inn, Kpp, true, Warrant("1151006"))).InnerException);
                // The path has a random name in the temp folder and is never written, so no file
                // exists there.
                Assert.Throws<IntegrationApplicationException>(() => service.SetFromFile(unknownAccount, Inn, Kpp, true, Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml")));
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>A warrant file as the validator reads it: the КНД of /Файл/Документ names its kind.</summary>
        private static byte[] Warrant(string knd)
        {
            // The bytes are Windows-1251, matching the declared encoding, so the Cyrillic names
            // read back; only the КНД varies between calls.
            return Encoding.GetEncoding(1251).GetBytes("<?xml version=\"1.0\" encoding=\"windows-1251\"?><Файл ИдФайл=\"ON_DOVEREN\"><Документ КНД=\"" + knd + "\"/></Файл>");
        }

        private const string ClientId = "LandaNex.Integration.Tests";
        /// <summary>
        /// These are the legal entity's values, matching the organization that CreateOfLegalEntity
        /// puts on the server.
        /// </summary>
        private const string Inn = TestAccount.LegalEntityInn;
        private const string Kpp = TestAccount.LegalEntityKpp;
        private readonly LandaNexAppTests.Installation installation;
    }
}
