/*
 * Tests letters made through LetterDCService and legacy MNS reports made through the COM cores, on
 * an account that Start sets up once for each installation. Start initializes the app. Only when
 * no account exists yet, it adds three controlling units to the server, gives the account's
 * organization PFR requisites naming Upfr, creates the account and saves the matching server
 * contacts as letter contacts. Later tests in the class find that account and reuse it, so the
 * server data is added once. Each test shuts the app down in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Tasks;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;
using TelnoVik.GARLENOR.LandaNex.SimpleCore;
using Xunit;

namespace LandaNex.Integration.Tests
{
    /// <summary>
    /// A letter to the organization's UPFR made by LetterDCService, and the legacy MNS report made and queued for
    /// its check through the legacy COM cores, on an account whose organization has the PFR requisites of that
    /// UPFR (saved, as the other UPFR and the inspection, as a letter contact).
    /// </summary>
    public class LetterAndLegacyReportTests : IClassFixture<LandaNexAppTests.Installation>
    {
        public LetterAndLegacyReportTests(LandaNexAppTests.Installation installation)
        {
            this.installation = installation;
        }

        [Fact]
        public void ALetterToTheOrganizationsUpfrIsCreated()
        {
            var app = Start(out var account);
            try
            {
                var letters = (ILetterDCService)app.GetService("LetterDCService");
                var orgId = account.GetOrganizations().Single().Id;
                // The attachment is written to disk because CreateDC takes attachments as file
                // paths.
                var attachment = Path.Combine(installation.Folder, "letter-attachment.txt");
                File.WriteAllText(attachment, "Приложение");
                Assert.True(letters.CanCreate(orgId, Upfr));
                var dc = letters.CreateDC(orgId, Upfr, null, "Тема письма", "Текст письма", new[] {attachment});
                Assert.Equal(Upfr, dc.CounterParty.ContactId);
                // The letter holds two documents for its one attachment, one more than the file
                // attached.
                Assert.Equal(2, dc.GetDocuments().Count);
                // Letters are not sent by the library: their core has no send job.
                Assert.False(letters.CanSend(dc.Id));
                // CanSend is false, and CreateSendJob throws instead of queuing a job.
                Assert.Throws<IntegrationApplicationException>(() => letters.CreateSendJob(dc.Id));
            }
            finally
            {
                app.Shutdown();
            }
        }

        [Fact]
        public void ALetterToAReceiverNotTheOrganizationsUpfrIsNotCreated()
        {
            var app = Start(out var account);
            try
            {
                var letters = (ILetterDCService)app.GetService("LetterDCService");
                var orgId = account.GetOrganizations().Single().Id;
                // Both the other UPFR and the inspection are saved contacts, yet only the UPFR
                // named in the organization's PFR requisites can be written to; CreateDC for
                // another receiver throws.
                Assert.False(letters.CanCreate(orgId, OtherUpfr));
                Assert.False(letters.CanCreate(orgId, Ifns));
                Assert.Throws<IntegrationApplicationException>(() => letters.CreateDC(orgId, OtherUpfr, null, "Тема", "Текст", new string[0]));
            }
            finally
            {
                app.Shutdown();
            }
        }

        [Fact]
        public void ALegacyReportIsCreatedFromBytesFileAndString()
        {
            var app = Start(out _);
            try
            {
                var legacy = new LandaNexCoreCOMAdapter();
                legacy.Initialize("LandaNex.Integration.Tests", "1.0");
                var encoding = Encoding.GetEncoding(1251);
                var path = Path.Combine(installation.Folder, "legacy-report.xml");
                // The file gets its own VatReport, so the three legacy reports below each carry a
                // different file id.
                File.WriteAllBytes(path, installation.VatReport());
                var fromBytes = legacy.CreateReportDC(installation.VatReport());
                var fromFile = legacy.CreateReportDCFromFile(path);
                var fromString = legacy.CreateReportDCString(encoding.GetString(installation.VatReport()));
                // Three distinct ids show that each entry point made a docflow of its own.
                Assert.Equal(3, new[] {fromBytes.Id, fromFile.Id, fromString.Id}.Distinct().Count());
                Assert.NotNull(legacy.FindMNSReportDC(fromString.Id));

                var simple = new LandaNexSimpleCore();
                simple.Initialize("LandaNex.Integration.Tests", "1.0");
                var simpleDC = simple.CreateReportDC(installation.VatReport());
                Assert.NotNull(simple.FindMNSReportDC(simpleDC.Id));
                // The file at path was already turned into a docflow through
                // CreateReportDCFromFile, so importing it again through the simple core throws
                // DuplicateDocumentException.
                Assert.Throws<DuplicateDocumentException>(() => simple.CreateReportDCFromFile(path));
                // The simple core cannot check reports at all: CanCheckReport is false and
                // CheckReport throws NotSupportedException.
                Assert.False(simple.CanCheckReport(simpleDC));
                Assert.Throws<NotSupportedException>(() => simple.CheckReport(simpleDC));
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>
        /// A new legacy report may be checked, not sent before its check: SendReport and SendReportImmediate refuse it.
        /// Running the check job is left out: the legacy core makes an MNS report docflow, and the FNS check and send
        /// tasks read their docflow as an FNS 534 report.
        /// </summary>
        [Fact]
        public void ALegacyReportIsQueuedForCheckAndNotSentUnchecked()
        {
            var app = Start(out _);
            try
            {
                var legacy = new LandaNexCoreCOMAdapter();
                legacy.Initialize("LandaNex.Integration.Tests", "1.0");
                var dc = legacy.CreateReportDC(installation.VatReport());
                // An unchecked report can be checked but not sent, and both send paths throw
                // DCActionImpossibleException.
                Assert.True(legacy.CanCheckReport(dc));
                Assert.False(legacy.CanSendReport(dc));
                Assert.Throws<DCCore.DCActionImpossibleException>(() => legacy.SendReport(dc));
                Assert.Throws<DCCore.DCActionImpossibleException>(() => legacy.SendReportImmediate(dc));
                // CheckReport returns a non-null result, and CheckReportImmediate, given a second
                // new report, returns true.
                Assert.NotNull(legacy.CheckReport(dc));
                Assert.True(legacy.CheckReportImmediate(legacy.CreateReportDC(installation.VatReport())));
                var executer = legacy.JobExecuter;
                // After PrepareStart, the active job is the check job of the VAT report,
                // identified by its text.
                executer.PrepareStart();
                Assert.Equal("Отправка на проверку отчета (НДС)", executer.ActiveJob.Text());
                // The jobs are copied with ToList, so the loop walks a copy and not Jobs itself
                // while each job is cancelled instead of being run.
                foreach(var job in executer.Jobs.Cast<_Job>().ToList())
                    executer.CancelJob(job, true);
                Assert.False(executer.HasUnexecutedJob());
                // PrepareFinish closes the run begun by PrepareStart, with no unexecuted job left.
                executer.PrepareFinish();
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>
        /// The started app with the account of the test certificate, whose organization the server gives PFR requisites
        /// naming the UPFR the tests write to, which is saved as a letter contact.
        /// </summary>
        private IKELiteApp Start(out IAccountDescriptor account)
        {
            var app = LandaNexApp.GetLandaNexApp();
            app.Initialize("LandaNex.Integration.Tests", "1.0");
            // An account made by an earlier test of this class is reused, so the server data below
            // is added only once.
            account = TestAccount.Service(app).GetAllAccounts().FirstOrDefault();
            if(account == null)
            {
                // The units go on the server before the account is created, so that the core
                // already knows these offices when the account arrives.
                installation.Host.Store.ControllingUnits.Add(new JObject {["code"] = Upfr, ["name"] = "УПФР в г. Екатеринбурге", ["type"] = "Pfr", ["isActive"] = true});
                installation.Host.Store.ControllingUnits.Add(new JObject {["code"] = OtherUpfr, ["name"] = "УПФР в г. Москве", ["type"] = "Pfr", ["isActive"] = true});
                installation.Host.Store.ControllingUnits.Add(new JObject {["code"] = Ifns, ["name"] = "ИФНС по г. Екатеринбургу", ["type"] = "Fns", ["isActive"] = true});
                // AddToServer returns the server's account data; its first organization is given
                // PFR requisites in place before CreateAccount reads it, with the test certificate
                // as the chief's certificate.
                var organization = (JObject)TestAccount.AddToServer(installation.Host)["organizations"][0];
                organization["pfrRequisites"] = new JObject
                    {
                        ["upfrCode"] = Upfr, ["regNumbers"] = new JArray("066-001-000001"),
                        ["chiefCertificate"] = new JObject {["rawData"] = Convert.ToBase64String(TestAccount.Certificate)}
                    };
                // The account is created from the server name and the certificate thumbprint, with
                // empty strings for the other two arguments.
                account = TestAccount.Service(app).CreateAccount(installation.Host.ServerName, "", "", TestAccount.Thumbprint);
                var contacts = (ILetterContactService)app.GetService("LetterContactService");
                // "г. " occurs in all three unit names added above, and every contact the server
                // returns for it is saved locally, both UPFRs and the inspection included.
                foreach(var contact in contacts.FindContactsByStringOnServer(account.Id, "г. "))
                    contacts.SaveContact(contact);
            }
            return app;
        }

        /// <summary>
        /// Upfr is the office named in the organization's PFR requisites. OtherUpfr and Ifns are
        /// saved contacts that letters must not go to.
        /// </summary>
        private const string Upfr = "066-001";
        private const string OtherUpfr = "077-001";
        private const string Ifns = "6601";
        private readonly LandaNexAppTests.Installation installation;
    }
}
