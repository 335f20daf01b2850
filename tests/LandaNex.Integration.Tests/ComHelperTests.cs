/*
 * Drives the integration library's COM layer the way a COM client would, against the shared
 * installation's host. Most tests obtain services by name from a COM LandaNexApp, cast what they
 * return to COM interfaces, and walk every collection through Items, which also checks its Count.
 * The app is shut down in finally whether or not an assertion fails. Client-created helpers are
 * built through Activator and used through their underscore-prefixed interfaces, alongside a
 * LandaNexCoreCOMAdapter that is initialized before use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Integration;
using ICollectionWrapper = TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections.ICollectionWrapper;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.DCServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.ReportSenderServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using Xunit;
using ComApp = TelnoVik.GARLENOR.LandaNex.Integration.COM.LandaNexApp;

#pragma warning disable 618
namespace LandaNex.Integration.Tests
{
    /// <summary>
    /// The COM helper objects as COM clients meet them: collections and streams the COM services hand out
    /// (COM.LandaNexApp), and the helpers a client creates itself (GuidConverter, StringsCollection, the legacy
    /// CollectionWrapper and EnumerableWrapper) passed to and filled from the services and the legacy core.
    /// </summary>
    public class ComHelperTests : IClassFixture<LandaNexAppTests.Installation>
    {
        public ComHelperTests(LandaNexAppTests.Installation installation)
        {
            this.installation = installation;
            // The organization's PFR office, known to the server before any test makes the account (the letter's receiver).
            installation.AddControllingUnit("087-001", "Pfr", "087-001");
        }

        [Fact]
        public void TheComServicesHandOutAccountsAndJobsAsCollectionsAndDocumentsAsStreams()
        {
            // The app Start returns is not kept here; the COM LandaNexApp made next is the one
            // used and shut down.
            TestAccount.Start(installation.Host);
            var app = new ComApp();
            try
            {
                // Single requires exactly one account, the test account.
                var account = (IAccountDescriptor)Items(((IAccountService)app.GetService("AccountService")).GetAllAccounts()).Single();
                Assert.Equal(TestAccount.Inn, ((IOrganizationDescriptor)Items(account.GetOrganizations()).Single()).Inn);

                var fns = (IFnsDCService)app.GetService("FnsDCService");
                // Created through Activator and used through _StringsCollection, as a COM client
                // sees the class; it then goes to the service as a plain IEnumerable of ids.
                var ids = (_StringsCollection)Activator.CreateInstance(typeof(StringsCollection));
                ids.Add(account.Id);
                // One account id yields exactly one news job.
                Assert.Equal(1, fns.CreateRequestNewsJobsForAccounts((System.Collections.IEnumerable)ids).Count);
                var queue = (IJobQueueService)app.GetService("JobQueueService");
                // Execute runs the queued jobs and WaitForResults returns them; every job must end
                // without an Exception.
                queue.Execute();
                Assert.All(Items(queue.WaitForResults()), job => Assert.Null(((IJobDescriptor)job).Exception));

                var content = installation.VatReport();
                // Among the docflow's documents, exactly one has type report.
                var report = (IDocumentDescriptor)Items(fns.CreateDC(content).GetDocuments()).Single(d => ((IDocumentDescriptor)d).DocumentType == "report");
                // Content comes out as a COM collection of bytes that must equal the input.
                Assert.Equal(content, Items(report.Content).Cast<byte>());
                var stream = report.GetStream();
                var path = Path.Combine(installation.Folder, "com-report.xml");
                // After WriteToFile the stream still reads from its first byte, as the Read below
                // returning content.Length shows.
                stream.WriteToFile(path);
                Assert.Equal(content, File.ReadAllBytes(path));
                // The buffer is 10 bytes larger than the content and the read asks for all of it.
                // With 100 bytes of content, Read is asked for 110 and must return 100, stopping
                // at the end.
                var buffer = stream.CreateBuffer(content.Length + 10);
                Assert.Equal(content.Length, stream.Read(buffer, 0, content.Length + 10));
                Assert.Equal(content, Items(buffer).Cast<byte>().Take(content.Length));
                // Read again in two chunks into a fresh buffer: the second keeps what the first read.
                stream.Seek(0, SeekOrigin.Begin);
                // This buffer is exactly content.Length long. For 100 bytes the reads return 2,
                // then 98 at offset 2, filling it.
                buffer = stream.CreateBuffer(content.Length);
                Assert.Equal(2, stream.Read(buffer, 0, 2));
                Assert.Equal(content.Length - 2, stream.Read(buffer, 2, content.Length - 2));
                Assert.Equal(content, Items(buffer).Cast<byte>());
            }
            finally
            {
                // Runs even when an assertion fails, so the app never stays up past the test.
                app.Shutdown();
            }
        }

        /// <summary>The letter services by name: a contact of the organization's PFR office saved from the server, a letter to it.</summary>
        [Fact]
        public void TheLetterServicesComeThroughCOMAndMakeALetter()
        {
            TestAccount.Start(installation.Host);
            var app = new ComApp();
            try
            {
                // The name must yield an object implementing ILetterReportSenderService.
                Assert.IsAssignableFrom<ILetterReportSenderService>(app.GetService("LetterReportSenderService"));
                var account = (IAccountDescriptor)Items(((IAccountService)app.GetService("AccountService")).GetAllAccounts()).Single();
                var contacts = (ILetterContactService)app.GetService("LetterContactService");
                // The server search by the office code registered in the constructor must find
                // exactly one contact, which is then saved on the client.
                contacts.SaveContact((ILetterContactDescriptor)Items(contacts.FindContactsByStringOnServer(account.Id, "087-001")).Single());
                var organizationId = ((IOrganizationDescriptor)Items(account.GetOrganizations()).Single()).Id;
                // The receiver is the saved contact's code; the remaining arguments are null, two
                // texts and an empty string array.
                var letter = ((ILetterDCService)app.GetService("LetterDCService")).CreateDC(organizationId, "087-001", null, "Тема", "Текст", new string[0]);
                Assert.Equal("Letter", letter.DCType);
            }
            finally
            {
                app.Shutdown();
            }
        }

        [Fact]
        public void GuidsConvertAndTheLegacyCoresListsAreWalkedThroughTheWrappersAClientCreates()
        {
            // Here the app Start returns is the one kept and shut down, with the legacy adapter
            // working beside it.
            var app = TestAccount.Start(installation.Host);
            try
            {
                var legacy = new LandaNexCoreCOMAdapter();
                // The adapter is initialized before any other call on it.
                legacy.Initialize("LandaNex.Integration.Tests", "1.0");
                var converter = (_GuidConverter)Activator.CreateInstance(typeof(GuidConverter));
                var dc = legacy.CreateReportDC(installation.VatReport());
                // A guid turned into text and back must still find the same docflow.
                Assert.Equal(dc.Id, legacy.FindMNSReportDC(converter.StringToGuid(converter.GuidToString(dc.Id))).Id);

                var accounts = (_EnumerableWrapper)Activator.CreateInstance(typeof(EnumerableWrapper));
                accounts.Assign(legacy.GetAllAccounts());
                // There is one account: the first MoveNext succeeds and, after its organizations
                // are taken from Current, the second fails.
                Assert.True(accounts.MoveNext());
                var organizations = (_CollectionWrapper)Activator.CreateInstance(typeof(CollectionWrapper));
                organizations.Assign(((_Account)accounts.Current).Organizations);
                Assert.False(accounts.MoveNext());
                // Count is 1, and walking gives one non-null item, then stops.
                Assert.Equal(1, organizations.Count);
                Assert.True(organizations.MoveNext());
                Assert.NotNull(organizations.Current);
                Assert.False(organizations.MoveNext());
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>
        /// An invalid guid, wrappers read before a collection is assigned them or assigned none, a stream read past its
        /// buffer and past its end.
        /// </summary>
        [Fact]
        public void BadGuidsUnassignedWrappersAndReadsOutOfRangeOrPastTheEndFail()
        {
            // These checks need no app and run before Start.
            Assert.Throws<FormatException>(() => new GuidConverter().StringToGuid("not a guid"));
            // Reading either wrapper before Assign throws its own not-assigned exception, and
            // Assign(null) throws ArgumentNullException.
            Assert.Throws<CollectionWrapperNotAssignedException>(() => new CollectionWrapper().MoveNext());
            Assert.Throws<EnumerableWrapperNotAssignedException>(() => new EnumerableWrapper().Current);
            Assert.Throws<ArgumentNullException>(() => new CollectionWrapper().Assign(null));
            Assert.Throws<ArgumentNullException>(() => new EnumerableWrapper().Assign(null));

            TestAccount.Start(installation.Host);
            var app = new ComApp();
            try
            {
                var dc = ((IFnsDCService)app.GetService("FnsDCService")).CreateDC(installation.VatReport());
                var stream = ((IDocumentDescriptor)Items(dc.GetDocuments()).First()).GetStream();
                var buffer = stream.CreateBuffer(4);
                // Offset 2 plus count 4 needs 6 bytes of a 4-byte buffer, so an ArgumentException
                // or a subclass is expected.
                Assert.ThrowsAny<ArgumentException>(() => stream.Read(buffer, 2, 4));
                // At the end of the stream, Read returns 0 instead of throwing.
                stream.Seek(0, SeekOrigin.End);
                Assert.Equal(0, stream.Read(buffer, 0, 4));
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>A COM collection walked as a COM client walks it.</summary>
        private static List<object> Items(ICollectionWrapper collection)
        {
            // Walks the collection with GetEnumerator, MoveNext and Current, and fails the test
            // when the number walked differs from Count.
            var items = new List<object>();
            for(var enumerator = collection.GetEnumerator(); enumerator.MoveNext();)
                items.Add(enumerator.Current);
            Assert.Equal(collection.Count, items.Count);
            return items;
        }

        private readonly LandaNexAppTests.Installation installation;
    }
}
