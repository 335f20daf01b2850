using System;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;
using Xunit;

namespace LandaNex.Integration.Tests
{
    /// <summary>
    /// PFR and SFR report docflows made and checked through their services: an SZV-M bunch (Data/pfr/szv-m.xml)
    /// with a letter as its attachment, and an EFS-1 report (Data/sfr/efs-1.xml), both of the test account's organization
    /// under its PFR registration number.
    /// </summary>
    public class PfrSfrDCTests : IClassFixture<LandaNexAppTests.Installation>
    {
        public PfrSfrDCTests(LandaNexAppTests.Installation installation)
        {
            this.installation = installation;
            // The provider keeps its PFR report check open.
            installation.Host.Store.Opportunities["LandaNexPFRCanCheck"] = "true";
        }

        [Fact]
        public void PfrDocflowsAreCreatedFromFilesContentsAndBase64()
        {
            var app = Start();
            try
            {
                var pfr = (IPfrDCService)app.GetService("PfrDCService");
                var fromFiles = pfr.CreateDCFromFiles(new[] {Bunch}, new[] {Attachment});
                Assert.Equal(TestAccount.Inn, fromFiles.Organization.Inn);
                Assert.Equal(2, fromFiles.GetDocuments().Count);

                var fromContents = pfr.CreateDCFromContents(new[] {File.ReadAllBytes(Bunch)}, new[] {Bunch}, new[] {File.ReadAllBytes(Attachment)}, new[] {Attachment});
                Assert.Equal(TestAccount.Inn, fromContents.Organization.Inn);
                var withAttachmentFiles = pfr.CreateDC(new[] {File.ReadAllBytes(Bunch)}, new[] {Bunch}, new[] {Attachment});
                Assert.Equal(2, withAttachmentFiles.GetDocuments().Count);

                var fromBase64 = pfr.CreateDCFromBase64Contents(new[] {Convert.ToBase64String(File.ReadAllBytes(Bunch))}, new[] {Bunch}, new string[0], new string[0], false);
                Assert.Single(fromBase64.GetDocuments());
                var fromZipped = pfr.CreateDCFromBase64Contents(new[] {Zipped(Bunch)}, new[] {Bunch}, new[] {Zipped(Attachment)}, new[] {Attachment}, true);
                Assert.Equal(File.ReadAllBytes(Attachment), fromZipped.FindDocumentsByType("attachment").Single().Content);
                // An SZV-M's form type is its ТипФормы: ДОП makes a supplementing docflow.
                var additional = Encoding.UTF8.GetBytes(File.ReadAllText(Bunch).Replace(">ИСХД<", ">ДОП<"));
                Assert.Equal("Дополняющая", pfr.CreateDCFromContents(new[] {additional}, new[] {Bunch}, new byte[0][], new string[0]).FormType);
            }
            finally
            {
                app.Shutdown();
            }
        }

        [Fact]
        public void APfrDocflowIsCheckedAndThenSentThroughTheQueue()
        {
            var app = Start();
            try
            {
                var pfr = (IPfrDCService)app.GetService("PfrDCService");
                var queue = (IJobQueueService)app.GetService("JobQueueService");
                var dc = pfr.CreateDCFromFiles(new[] {Bunch}, new[] {Attachment});
                Assert.True(pfr.CanCheck(dc.Id));
                var check = Assert.Single(pfr.CreateCheckJobs(dc.Id));
                Assert.Equal(dc.Id, check.DCDescriptor.Id);
                queue.Execute(null);
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
                // The server's protocol joins the docflow, which, checked, can be checked again, removed and sent.
                var dcs = (IDCProviderService)app.GetService("DCProviderService");
                Assert.Single(dcs.FindDCById(dc.Id).FindDocumentsByType("checkDocument"));
                Assert.True(pfr.CanCheck(dc.Id) && ((IDCManageService)app.GetService("DCManageService")).CanRemove(dc.Id) && pfr.CanSend(dc.Id));
                pfr.CreateSendJob(dc.Id);
                queue.Execute(null);
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
                Assert.Equal("sending", dcs.FindDCById(dc.Id).Status);
            }
            finally
            {
                app.Shutdown();
            }
        }

        [Fact]
        public void AnSfrDocflowIsCreatedAndChecked()
        {
            var app = Start();
            try
            {
                var sfr = (ISfrReportDCService)app.GetService("SfrReportDCService");
                var queue = (IJobQueueService)app.GetService("JobQueueService");
                var fromFile = sfr.CreateDCFromFile(Report);
                Assert.Equal(TestAccount.Inn, fromFile.Organization.Inn);
                var dc = sfr.CreateDCFromContent(File.ReadAllBytes(Report));
                Assert.True(sfr.CanCheck(dc.Id));
                Assert.Equal(dc.Id, sfr.CreateCheckJob(dc.Id).DCDescriptor.Id);
                queue.Execute(null);
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>A new PFR docflow sent through the queue; the news of its account bring the server's replies and move its status on.</summary>
        [Fact]
        public void APfrDocflowIsSentAndItsNewsFetched()
        {
            var app = Start();
            try
            {
                var pfr = (IPfrDCService)app.GetService("PfrDCService");
                var queue = (IJobQueueService)app.GetService("JobQueueService");
                var dcs = (IDCProviderService)app.GetService("DCProviderService");
                var dc = pfr.CreateDCFromFiles(new[] {Bunch}, new[] {Attachment});
                Assert.True(pfr.CanSend(dc.Id));
                Assert.Equal(dc.Id, pfr.CreateSendJob(dc.Id).DCDescriptor.Id);
                queue.Execute(null);
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
                var sentStatus = dcs.FindDCById(dc.Id).Status;
                Assert.NotEmpty(pfr.CreateRequestNewsJobsForAccounts(new[] {AccountId(app)}));
                queue.Execute(null);
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
                // The office's acknowledgement and positive protocol, received, give the docflow its protocol (PFRReportDCStatus.ProtocolPositive).
                Assert.Equal("sending->protocol", sentStatus + "->" + dcs.FindDCById(dc.Id).Status);
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>
        /// A PFR docflow new to the client (the server's record of a sent one under a new id) whose subjects can't be
        /// assigned, as the stand-in's docflow description names no recipient office: no empty docflow stays behind, and
        /// the failure is recorded on its main transaction, so a request again saves that transaction anew.
        /// </summary>
        [Fact]
        public void ANewPfrDocflowThatFailsLeavesNoEmptyDocflow()
        {
            var app = Start();
            try
            {
                var pfr = (IPfrDCService)app.GetService("PfrDCService");
                var queue = (IJobQueueService)app.GetService("JobQueueService");
                var sent = pfr.CreateDCFromFiles(new[] {Bunch}, new[] {Attachment});
                pfr.CreateSendJob(sent.Id);
                queue.Execute(null);
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
                var docflow = installation.Host.Store.FindDocflow(new Guid(sent.Id));
                docflow.Id = Guid.NewGuid();
                installation.Host.Store.Touch(docflow);
                pfr.CreateRequestNewsJobsForAccounts(new[] {AccountId(app)});
                queue.Execute(null);
                queue.WaitForResults();
                Assert.Null(((IDCProviderService)app.GetService("DCProviderService")).FindDCById(docflow.Id.ToString()));
                var failed = ((IBadDCService)app.GetService("BadDCService")).GetAllBadDCInfos().Single(i => new Guid(i.DCId) == docflow.Id);
                Assert.Equal(docflow.Transactions[0].Id, new Guid(Assert.Single(failed.BadPackageInfos).Id));
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>
        /// SFR reports sent through the queue; the news of their account bring the server's replies and move their statuses on,
        /// and one the fund could not deliver can be sent again.
        /// </summary>
        [Fact]
        public void AnSfrDocflowIsSentAndItsNewsFetched()
        {
            var app = Start();
            try
            {
                var sfr = (ISfrReportDCService)app.GetService("SfrReportDCService");
                var queue = (IJobQueueService)app.GetService("JobQueueService");
                var dcs = (IDCProviderService)app.GetService("DCProviderService");
                var dc = sfr.CreateDCFromContent(File.ReadAllBytes(Report));
                var undelivered = sfr.CreateDCFromContent(File.ReadAllBytes(Report));
                Assert.True(sfr.CanSend(dc.Id));
                Assert.Equal(dc.Id, sfr.CreateSendJob(dc.Id).DCDescriptor.Id);
                sfr.CreateSendJob(undelivered.Id);
                queue.Execute(null);
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
                var sentStatus = dcs.FindDCById(dc.Id).Status;
                // The second report the fund could not deliver: its only reply is an impossible-delivery notice.
                var notice = installation.Host.Store.FindDocflow(new Guid(undelivered.Id));
                notice.Transactions.RemoveAt(2);
                notice.Transactions[1].Type = "urn:transaction:sfr-report-impossible-delivery-notice";
                notice.Transactions[1].Documents[0].Type = "urn:document:sfr-report-impossible-delivery-notice";
                Assert.NotEmpty(sfr.CreateRequestNewsJobsForAccounts(new[] {AccountId(app)}));
                queue.Execute(null);
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
                // The fund's acknowledgement and positive protocol, received, make the report processed (SfrReportDCStatus.ProtocolPositive).
                Assert.Equal("sent->processed", sentStatus + "->" + dcs.FindDCById(dc.Id).Status);
                // The undelivered one (SfrReportDCStatus.SendError) can be sent again or removed.
                Assert.True(sfr.CanSend(undelivered.Id) && ((IDCManageService)app.GetService("DCManageService")).CanRemove(undelivered.Id));
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>
        /// What creation refuses: a bunch that is none, two bunches of a form sent alone, a bunch of a registration number
        /// no organization of the accounts has (the docflow made is removed again), a bunch and an attachment file names
        /// count that differ, contents that are no Base64 or no zip archive when said to be one; an SFR report of an organization no account has.
        /// </summary>
        [Fact]
        public void DocflowsOfNoBunchNoReportOrNoOrganizationOfTheAccountsAreNotCreated()
        {
            var app = Start();
            try
            {
                var pfr = (IPfrDCService)app.GetService("PfrDCService");
                var sfr = (ISfrReportDCService)app.GetService("SfrReportDCService");
                var dcs = (IDCProviderService)app.GetService("DCProviderService");
                var before = dcs.GetAllDCsCount();
                var bunch = File.ReadAllBytes(Bunch);
                Assert.Throws<IntegrationApplicationException>(() => pfr.CreateDCFromFiles(new[] {Attachment}, new string[0]));
                Assert.Throws<IntegrationApplicationException>(() => pfr.CreateDCFromContents(new[] {bunch, bunch}, new[] {"a.xml", "b.xml"}, new byte[0][], new string[0]));
                var otherNumber = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(bunch).Replace(TestAccount.PfrRegNumber, "087-001-999999"));
                Assert.Throws<IntegrationApplicationException>(() => pfr.CreateDCFromContents(new[] {otherNumber}, new[] {Bunch}, new byte[0][], new string[0]));
                Assert.Throws<IntegrationApplicationException>(() => pfr.CreateDCFromContents(new[] {bunch}, new[] {Bunch, Attachment}, new byte[0][], new string[0]));
                Assert.Throws<IntegrationApplicationException>(() => pfr.CreateDCFromBase64Contents(new[] {"не Base64"}, new[] {Bunch}, new string[0], new string[0], false));
                Assert.Throws<IntegrationApplicationException>(() => pfr.CreateDCFromBase64Contents(new[] {Convert.ToBase64String(bunch)}, new[] {Bunch}, new string[0], new string[0], true));
                Assert.Equal(before, dcs.GetAllDCsCount());
                var otherOrganization = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(File.ReadAllBytes(Report)).Replace(TestAccount.Inn, "7702345678"));
                Assert.Throws<IntegrationApplicationException>(() => sfr.CreateDCFromContent(otherOrganization));
            }
            finally
            {
                app.Shutdown();
            }
        }

        private IKELiteApp Start()
        {
            var app = TestAccount.Start(installation.Host);
            // The organization's PFR office and SFR's EDOK, whose certificate (the server's) the docflows are encrypted to.
            installation.AddControllingUnit("087-001", "Pfr", "087-001");
            installation.AddControllingUnit("EDOK", "Sfr", "EDOK");
            return app;
        }

        private static string AccountId(IKELiteApp app) => ((IAccountService)app.GetService("AccountService")).GetAllAccounts().First().Id;

        /// <summary>The file's content as Base64 of a zip archive holding it.</summary>
        private static string Zipped(string path)
        {
            var result = new MemoryStream();
            using(var zip = new ZipOutputStream(result))
            {
                var content = File.ReadAllBytes(path);
                zip.PutNextEntry(new ZipEntry(Path.GetFileName(path)));
                zip.Write(content, 0, content.Length);
            }
            return Convert.ToBase64String(result.ToArray());
        }

        private string Bunch => Path.Combine(installation.Folder, "Data", "pfr", "szv-m.xml");
        private string Report => Path.Combine(installation.Folder, "Data", "sfr", "efs-1.xml");
        private string Attachment => Path.Combine(installation.Folder, "Data", "pfr", "letter.txt");

        private readonly LandaNexAppTests.Installation installation;
    }
}
