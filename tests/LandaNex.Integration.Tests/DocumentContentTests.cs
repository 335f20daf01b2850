/*
 * Integration tests of reading a document's content and its readable text. Start registers a
 * controlling unit for the organization's PFR office before the account exists, then returns the
 * started app and the account id. The first test creates a VAT report docflow and checks its
 * content through the descriptor, a stream and a saved file. It then sends the docflow and runs a
 * news job so that the server's replies arrive. The second test checks refusals, and the third
 * checks how encryption and compression types map to the server's enum values.
 */
using System;
using System.IO;
using System.Linq;
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;
using Xunit;

namespace LandaNex.Integration.Tests
{
    /// <summary>
    /// A document's content, read through its descriptor and saved by DocumentContentService, and its readable text from
    /// DocumentUserRepresentationService, for a report and for a reply the server sent to it.
    /// </summary>
    public class DocumentContentTests : IClassFixture<LandaNexAppTests.Installation>
    {
        public DocumentContentTests(LandaNexAppTests.Installation installation)
        {
            this.installation = installation;
        }

        [Fact]
        public void AReportAndItsReplyGiveTheirContentAndReadableText()
        {
            // Start also returns the account id that the news job needs later.
            var app = Start(out var accountId);
            try
            {
                var fns = (IFnsDCService)app.GetService("FnsDCService");
                var queue = (IJobQueueService)app.GetService("JobQueueService");
                var dcs = (IDCProviderService)app.GetService("DCProviderService");
                var content = (IDocumentContentService)app.GetService("DocumentContentService");
                var text = (IDocumentUserRepresentationService)app.GetService("DocumentUserRepresentationService");
                var vat = installation.VatReport();
                var dc = fns.CreateDC(vat);
                // The report is found again through FindDCById, so the checks cover the stored
                // docflow and not only the descriptor CreateDC returned.
                var report = dcs.FindDCById(dc.Id).GetDocuments().Single(d => d.DocumentType == "report");
                Assert.Equal(vat, report.Content);
                // ContentSize equals the length of the bytes passed to CreateDC.
                Assert.Equal(vat.Length, report.ContentSize);
                using(var stream = new MemoryStream())
                {
                    report.GetStream().CopyTo(stream);
                    Assert.Equal(vat, stream.ToArray());
                }
                var path = Path.Combine(installation.Folder, "report.xml");
                // The file is written to the given path inside the installation folder, and its
                // bytes must match the report's.
                content.SaveContentToFile(report.Id, path);
                Assert.Equal(vat, File.ReadAllBytes(path));
                // No stylesheet is made for a report: its text is its XML.
                Assert.True(text.CanGetUserRepresentation(report.Id));
                Assert.Contains("ИННЮЛ=\"7701234560\"", text.GetUserRepresentation(report.Id));

                // After sending, a news job for the account brings back the server's documents,
                // including the date confirmation read below.
                installation.Send(app, dc);
                fns.CreateRequestNewsJobsForAccounts(new[] {accountId});
                // A job's failure shows up in its Exception property, so every finished job is
                // checked for null.
                queue.Execute(null);
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
                var documents = dcs.FindDCById(dc.Id).GetDocuments();
                // The last argument makes the thumbprint comparison ignore case.
                Assert.Equal(TestAccount.Thumbprint, documents.Single(d => d.DocumentType == "report").GetSignatures().Single().Certificate.Thumbprint, true);
                // The date confirmation is shown through its stylesheet, as HTML.
                var confirmation = documents.Single(d => d.DocumentType == "reportDateConfirmation");
                Assert.True(text.CanGetUserRepresentation(confirmation.Id));
                var confirmationText = text.GetUserRepresentation(confirmation.Id);
                Assert.StartsWith("<!DOCTYPE html>", confirmationText);
                Assert.Contains("КНД=\"1166002\"", confirmationText);
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>An unknown or malformed id, and a letter's PDF attachment, which has no readable text.</summary>
        [Fact]
        public void UnknownDocumentsAndOnesWithNoTextAreRefused()
        {
            var app = Start(out _);
            try
            {
                var content = (IDocumentContentService)app.GetService("DocumentContentService");
                var text = (IDocumentUserRepresentationService)app.GetService("DocumentUserRepresentationService");
                var scan = Path.Combine(installation.Folder, "scan.pdf");
                // A few bytes are enough for the attachment; the test only needs a letter
                // attachment that has no readable text.
                File.WriteAllBytes(scan, new byte[] {0x25, 0x50, 0x44, 0x46, 0x2D});
                // Letter sends the file as an attachment, and the attachment document is picked by
                // its type.
                var attachment = installation.Letter(app, scan).GetDocuments().Single(d => d.DocumentType == "attachment");
                Assert.False(text.CanGetUserRepresentation(attachment.Id));
                Assert.Throws<IntegrationApplicationException>(() => text.GetUserRepresentation(attachment.Id));

                var unknown = Guid.NewGuid().ToString();
                var target = Path.Combine(installation.Folder, "unknown");
                // Each call uses an unknown or malformed id and must throw exactly
                // IntegrationApplicationException. Record.Exception returns null when nothing is
                // thrown, and IsType then fails.
                foreach(var call in new Action[]
                    {
                        () => content.SaveContentToFile(unknown, target),
                        () => content.SaveContentToFile("not an id", target),
                        () => text.CanGetUserRepresentation(unknown),
                        () => text.GetUserRepresentation("not an id"),
                    })
                    Assert.IsType<IntegrationApplicationException>(Record.Exception(call));
                // None of the failed saves may leave a file at the target path.
                Assert.False(File.Exists(target));
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>A document is unpacked by the server's names of its encryption and compression; None maps, an unmapped one is refused.</summary>
        [Fact]
        public void EncryptionAndCompressionMapToTheServersNames()
        {
            // None maps to None on both converters. Capicom has no value on the server's side and
            // throws ArgumentOutOfRangeException.
            Assert.Equal(ExternEncryptionEnum.None, new EncryptionTypesConverter().GetExtern(EncryptionType.None));
            Assert.Equal(ExternCompressionEnum.None, new CompressionTypesConverter().GetExtern(CompressionType.None));
            Assert.Throws<ArgumentOutOfRangeException>(() => new EncryptionTypesConverter().GetExtern(EncryptionType.Capicom));
        }

        /// <summary>
        /// The startup shared by the first two tests. The out parameter gives the id of the first
        /// account returned by GetAllAccounts.
        /// </summary>
        private IKELiteApp Start(out string accountId)
        {
            // The organization's UPFR (of its PFR requisites), known before the account is made, for a letter to it.
            installation.AddControllingUnit("087-001", "Pfr", "УПФР в г. Москве");
            var app = TestAccount.Start(installation.Host);
            accountId = TestAccount.Service(app).GetAllAccounts().First().Id;
            return app;
        }

        private readonly LandaNexAppTests.Installation installation;
    }
}
