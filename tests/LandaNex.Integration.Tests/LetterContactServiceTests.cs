/*
 * Exercises the letter contact service of a freshly initialized app against the fixture's provider
 * server. Controlling units put into the server's store become contacts that a server search
 * returns; a found contact is saved locally and moved into and out of the address book. The second
 * test checks how unknown ids, a null search string and unknown or malformed account ids are
 * reported. Each test shuts the app down in a finally block whatever its assertions do.
 */
using System;
using Newtonsoft.Json.Linq;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using Xunit;

namespace LandaNex.Integration.Tests
{
    /// <summary>The letter contacts and the address book.</summary>
    public class LetterContactServiceTests : IClassFixture<LandaNexAppTests.Installation>
    {
        public LetterContactServiceTests(LandaNexAppTests.Installation installation)
        {
            this.installation = installation;
        }

        [Fact]
        public void AContactFoundOnTheServerIsSavedFoundLocallyAndMovedToAndFromTheAddressBook()
        {
            var app = LandaNexApp.GetLandaNexApp();
            app.Initialize(ClientId, "1.0");
            try
            {
                installation.Host.Store.ControllingUnits.Add(new JObject {["code"] = "066-001", ["name"] = "УПФР в г. Екатеринбурге", ["type"] = "Pfr", ["isActive"] = true});
                var accountId = TestAccount.Create(app, installation.Host).Id;
                var service = (ILetterContactService)app.GetService("LetterContactService");
                // The padded search string still gives exactly one match, so the test expects the
                // server search to ignore the surrounding spaces.
                var found = Assert.Single(service.FindContactsByStringOnServer(accountId, " Екатеринбург "));
                // The tuple compares all three fields at once; a contact just found on the server
                // is not yet in the address book.
                Assert.Equal(("066-001", "УПФР в г. Екатеринбурге", false), (found.ContactId, found.Title, found.InAddressBook));
                service.SaveContact(found);
                // The lower-case string finds the contact saved from the server, so the local
                // search is expected to ignore case.
                Assert.Equal("066-001", Assert.Single(service.FindContactsByStringLocally("екатеринбург")).ContactId);
                service.MoveToAddressBook("066-001");
                Assert.True(service.FindContactByIdLocally("066-001").InAddressBook);
                service.MoveFromAddressBook("066-001");
                Assert.False(service.FindContactByIdLocally("066-001").InAddressBook);

                // More than a hundred matches on the server are refused, so the user narrows the search.
                for(var i = 0; i <= 100; i++)
                    installation.Host.Store.ControllingUnits.Add(new JObject {["code"] = "077-" + i, ["name"] = "УПФР в Москве", ["type"] = "Pfr", ["isActive"] = true});
                // The loop runs for i from 0 to 100 inclusive, adding 101 units that all match
                // "Москв", one more than the hundred allowed.
                Assert.Contains("слишком много", Assert.Throws<IntegrationApplicationException>(() => service.FindContactsByStringOnServer(accountId, "Москв")).Message);
            }
            finally
            {
                app.Shutdown();
            }
        }

        [Fact]
        public void UnknownContactsAccountsAndNoSearchStringFail()
        {
            var app = LandaNexApp.GetLandaNexApp();
            app.Initialize(ClientId, "1.0");
            try
            {
                var service = (ILetterContactService)app.GetService("LetterContactService");
                Assert.Empty(service.FindContactsByStringLocally("Нет такого получателя"));
                Assert.Null(service.FindContactByIdLocally("0000"));
                // The message of the wrapped failure quotes the unknown id.
                Assert.Contains("\"0000\"", Assert.Throws<IntegrationApplicationException>(() => service.MoveToAddressBook("0000")).Message);
                Assert.Throws<IntegrationApplicationException>(() => service.MoveFromAddressBook("0000"));
                // Failures reach the caller as IntegrationApplicationException, with the
                // underlying exception kept as InnerException.
                Assert.IsType<ArgumentNullException>(Assert.Throws<IntegrationApplicationException>(() => service.FindContactsByStringLocally(null)).InnerException);
                // A well-formed new GUID names no account, so the search fails.
                Assert.Throws<IntegrationApplicationException>(() => service.FindContactsByStringOnServer(Guid.NewGuid().ToString(), "ПФР"));
                // "account" is not a GUID, so reading the account id fails with a FormatException.
                Assert.IsType<FormatException>(Assert.Throws<IntegrationApplicationException>(() => service.FindContactsByStringOnServer("account", "ПФР")).InnerException);
            }
            finally
            {
                app.Shutdown();
            }
        }

        private const string ClientId = "LandaNex.Integration.Tests";
        private readonly LandaNexAppTests.Installation installation;
    }
}
