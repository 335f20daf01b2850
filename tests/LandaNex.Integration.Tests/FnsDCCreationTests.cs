/*
 * Integration tests of creating FNS report and ION request docflows through the app's services,
 * and of running their check, send and news jobs through the job queue. Each report case takes
 * fresh copies from Files, which rewrites the file id in both the names and the content of the
 * samples. That way no created docflow reuses a file id. A test that changes a process-wide
 * setting, such as the ION check flag, restores it in finally, where the app is also shut down.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Fns;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;
using Xunit;

namespace LandaNex.Integration.Tests
{
    /// <summary>
    /// FNS docflows created through the services: a VAT declaration from bytes and from a file, with the purchase
    /// book it names (Data/attachments) from bytes and from files, and an ION request; each under file ids of its own.
    /// </summary>
    public class FnsDCCreationTests : IClassFixture<LandaNexAppTests.Installation>
    {
        public FnsDCCreationTests(LandaNexAppTests.Installation installation)
        {
            this.installation = installation;
        }

        [Fact]
        public void AReportDocflowIsCreatedFromBytesFilesAndWithItsAttachments()
        {
            var app = TestAccount.Start(installation.Host);
            try
            {
                var fns = (IFnsDCService)app.GetService("FnsDCService");
                // Each creation below gets a fresh pair from Files, so no two docflows share a
                // file id.
                var (report, book) = Files();
                // A docflow made from bytes finds its organization by the report's INN and holds
                // exactly one report document; CanCheck is true for it.
                var fromBytes = fns.CreateDC(File.ReadAllBytes(report));
                Assert.Equal(TestAccount.Inn, fromBytes.Organization.Inn);
                Assert.Single(fromBytes.GetDocuments().OfType<IFnsReportDescriptor>());
                Assert.True(fns.CanCheck(fromBytes.Id));

                (report, book) = Files();
                var fromFile = fns.CreateDCFromFile(report);
                Assert.Equal(TestAccount.Kpp, fromFile.GetDocuments().OfType<IFnsReportDescriptor>().Single().Kpp);

                (report, book) = Files();
                // The book's name is passed in upper case and is still accepted as the name the
                // report lists. The descriptor keeps the name exactly as it was given.
                var withAttachment = fns.CreateDCWithAttachments(File.ReadAllBytes(report), new[] {File.ReadAllBytes(book)}, new[] {Path.GetFileName(book).ToUpper()});
                Assert.Equal(Path.GetFileName(book).ToUpper(), withAttachment.GetDocuments().OfType<IFnsReportAttachmentDescriptor>().Single().FileName);

                (report, book) = Files();
                var fromFiles = fns.CreateDCFromFiles(report, new[] {book});
                // Created from files, the attachment keeps the file's own name.
                Assert.Equal(Path.GetFileName(book), fromFiles.GetDocuments().OfType<IFnsReportAttachmentDescriptor>().Single().FileName);
            }
            finally
            {
                app.Shutdown();
            }
        }

        [Fact]
        public void AttachmentsOtherThanTheReportNamesAreRefused()
        {
            var app = TestAccount.Start(installation.Host);
            try
            {
                var fns = (IFnsDCService)app.GetService("FnsDCService");
                var (report, book) = Files();
                var content = File.ReadAllBytes(report);
                // Each mismatch is refused with the not-matching-the-list message: no attachments,
                // the book under another name, and the report itself as an extra file next to the
                // book.
                foreach(var create in new Action[]
                    {
                        () => fns.CreateDCWithAttachments(content, new byte[0][], new string[0]),
                        () => fns.CreateDCWithAttachments(content, new[] {File.ReadAllBytes(book)}, new[] {"other.xml"}),
                        () => fns.CreateDCFromFiles(report, new[] {book, report})
                    })
                    Assert.Contains("не совпадает со списком приложений", Assert.Throws<IntegrationApplicationException>(create).Message);
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>
        /// 2-НДФЛ files of the 2005 and 2006 layouts (Data/ndfl2), the older variants that TelnoVik.GARLENOR.Forms.Ndfl2 reads, each become a docflow
        /// whose report carries the form's KND and the certificates' year.
        /// </summary>
        [Fact]
        public void OlderLayout2NdflFilesBecomeDocflows()
        {
            var app = TestAccount.Start(installation.Host);
            try
            {
                var fns = (IFnsDCService)app.GetService("FnsDCService");
                // Each year's file is Data/ndfl2/<year>.xml, and its reporting period must end on
                // 31 December of that year.
                foreach(var year in new[] {2005, 2006})
                {
                    var dc = fns.CreateDC(File.ReadAllBytes(Path.Combine(installation.Folder, "Data", "ndfl2", year + ".xml")));
                    var report = dc.GetDocuments().OfType<IFnsReportDescriptor>().Single();
                    Assert.Equal("1151078", report.Knd);
                    Assert.Equal(TestAccount.Inn, report.Inn);
                    Assert.Equal(new DateTime(year, 12, 31), report.ReportingPeriodFinish);
                }
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>
        /// A report checked asynchronously: the account's job that fetches what such checks left on the server makes it
        /// checked; none for an unknown account.
        /// </summary>
        [Fact]
        public void TheAccountsCheckResultsAreRetrievedThroughTheQueue()
        {
            var app = TestAccount.Start(installation.Host);
            try
            {
                var fns = (IFnsDCService)app.GetService("FnsDCService");
                var queue = (IJobQueueService)app.GetService("JobQueueService");
                var accountId = ((IAccountService)app.GetService("AccountService")).GetAllAccounts().First().Id;
                var dc = fns.CreateDC(File.ReadAllBytes(Files().Report));
                // Creating the check job only queues it; Execute(null) runs the queue.
                fns.CreateAsyncCheckJob(dc.Id);
                queue.Execute(null);
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
                // The finished check alone does not make the report sendable; it becomes sendable
                // only after the retrieve job fetches the results.
                Assert.False(fns.CanSend(dc.Id));
                var retrieve = fns.CreateRetrieveCheckResultsJob(accountId);
                queue.Execute(null);
                var results = queue.WaitForResults();
                // The retrieve job must be among the finished jobs, with no exception.
                Assert.Contains(results, job => job.Id == retrieve.Id && job.Exception == null);
                Assert.All(results, job => Assert.Null(job.Exception));
                Assert.True(fns.CanSend(dc.Id));
                // An account id that no account has is refused when the job is created.
                Assert.Throws<IntegrationApplicationException>(() => fns.CreateRetrieveCheckResultsJob(Guid.NewGuid().ToString()));
            }
            finally
            {
                app.Shutdown();
            }
        }

        [Fact]
        public void AnIonRequestDocflowIsCreatedFromBytesAndFromAFile()
        {
            var app = TestAccount.Start(installation.Host);
            try
            {
                var ion = (IFnsIonDCService)app.GetService("FnsIonDCService");
                var path = installation.IonRequest();
                var fromFile = ion.CreateDCFromFile(path);
                // The request document's content equals the file's bytes.
                Assert.Equal(File.ReadAllBytes(path), fromFile.FindDocumentsByType("request").Single().Content);
                Assert.Equal(TestAccount.Inn, fromFile.Organization.Inn);

                // A new request file is taken for the second docflow, whose id must differ from
                // the first one's.
                path = installation.IonRequest();
                var fromBytes = ion.CreateDC(File.ReadAllBytes(path), Path.GetFileName(path));
                Assert.Equal(File.ReadAllBytes(path), fromBytes.FindDocumentsByType("request").Single().Content);
                Assert.NotEqual(fromFile.Id, fromBytes.Id);

                var (report, _) = Files();
                // A VAT declaration file is refused as an ION request.
                Assert.Throws<IntegrationApplicationException>(() => ion.CreateDCFromFile(report));
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>
        /// An ION request sent through the queue to its inspection (the services check none: with the ION check off in the
        /// settings a new request is sendable), and its news fetched by period (the only news the ION core makes): the list
        /// job queues the download of the listed docflows, whose receipt and acceptance result make the request delivered.
        /// </summary>
        [Fact]
        public void AnIonRequestIsSentThroughTheQueueAndListedByPeriod()
        {
            var app = TestAccount.Start(installation.Host);
            // CheckEnabled belongs to the process-wide settings instance. Its Ion flag is turned
            // off below and set back to true in finally.
            var checkEnabled = LandaNexCoreSettingsProvider.Instance.Settings.CheckEnabled;
            try
            {
                var ion = (IFnsIonDCService)app.GetService("FnsIonDCService");
                var queue = (IJobQueueService)app.GetService("JobQueueService");
                var dcs = (IDCProviderService)app.GetService("DCProviderService");
                var accountId = ((IAccountService)app.GetService("AccountService")).GetAllAccounts().First().Id;
                // The inspection with code 7701 is registered before the request is created, so
                // sending has a recipient.
                installation.AddControllingUnit("7701", "Fns", "ИФНС России № 1 по г. Москве");
                var dc = ion.CreateDCFromFile(installation.IonRequest());
                // With the ION check on, a new request cannot be sent; turning the flag off makes
                // it sendable with no check run.
                Assert.False(ion.CanSend(dc.Id));
                checkEnabled.Ion = false;
                Assert.True(ion.CanSend(dc.Id));
                ion.CreateSendJob(dc.Id);
                queue.Execute(null);
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
                // Once sent, the request cannot be sent again, and its status reads send.
                Assert.False(ion.CanSend(dc.Id));
                Assert.Equal("send", dcs.FindDCById(dc.Id).Status);

                // ION refuses news without a period; only the period variant creates jobs.
                Assert.Throws<IntegrationApplicationException>(() => ion.CreateRequestNewsJobsForAccounts(new[] {accountId}));
                // The window runs from one day before now to one day after, so it covers the send
                // just made.
                Assert.NotEmpty(ion.CreateRequestNewsJobsForPeriodForAccounts(DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1), new[] {accountId}));
                // This one run covers both the list job and the downloads it queues, since the
                // status is already delivered afterwards.
                queue.Execute(null);
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
                Assert.Equal("delivered", dcs.FindDCById(dc.Id).Status);
                // Four documents: the request plus three added by the download.
                Assert.Equal(4, dcs.FindDCById(dc.Id).GetDocuments().Count);
            }
            finally
            {
                checkEnabled.Ion = true;
                app.Shutdown();
            }
        }

        /// <summary>The declaration and its purchase book of Data/attachments under a new file id, in a folder of their own.</summary>
        private (string Report, string Book) Files()
        {
            // Each call writes into a new temporary folder, so copies from earlier calls stay
            // untouched.
            var folder = Folder();
            var fileGuid = Guid.NewGuid().ToString().ToUpper();
            // Code page 1251 is used both to decode and to re-encode, so all text other than the
            // id keeps its encoding.
            var encoding = Encoding.GetEncoding(1251);
            // A sample's id is the part of its name after the last underscore. For example,
            // "A_B_X.xml" gives "X", which is replaced by fileGuid in both the file name and the
            // text.
            string[] written = Directory.GetFiles(Path.Combine(installation.Folder, "Data", "attachments")).Select(path =>
                {
                    var oldGuid = Path.GetFileNameWithoutExtension(path).Split('_').Last();
                    var target = Path.Combine(folder, Path.GetFileName(path).Replace(oldGuid, fileGuid));
                    File.WriteAllBytes(target, encoding.GetBytes(encoding.GetString(File.ReadAllBytes(path)).Replace(oldGuid, fileGuid)));
                    return target;
                }).ToArray();
            // The declaration is the only file whose name starts with NO_NDS_. Single throws
            // unless the folder holds exactly one other file, the book.
            var report = written.Single(path => Path.GetFileName(path).StartsWith("NO_NDS_"));
            return (report, written.Single(path => path != report));
        }

        private static string Folder()
        {
            // The folder name carries a new Guid under the system temp path; FullName gives its
            // absolute path.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "FnsDCCreationTests-" + Guid.NewGuid())).FullName;
        }

        private readonly LandaNexAppTests.Installation installation;
    }
}
