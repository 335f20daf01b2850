/*
 * Exercises docflow management and the handling of incoming docflows the client fails to read,
 * through the integration services and, in one test, the legacy COM core. The tests reach into
 * installation.Host.Store, the server side's state, to swap stored document content for junk bytes
 * and request news through the job queue so that a failed entry appears in BadDCService. They then
 * put the saved bytes back and request the failed packages again. Send makes and sends a VAT
 * report docflow, and Find looks up that docflow's failed entry.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;
using Xunit;

namespace LandaNex.Integration.Tests
{
    /// <summary>
    /// Docflows archived, restored and removed through DCManageService, and the failed incoming docflows of
    /// BadDCService and the legacy core listed, requested again through the queue and removed.
    /// </summary>
    public class DCManageAndBadDCTests : IClassFixture<LandaNexAppTests.Installation>
    {
        public DCManageAndBadDCTests(LandaNexAppTests.Installation installation)
        {
            this.installation = installation;
        }

        [Fact]
        public void ADocflowIsArchivedRestoredAndRemoved()
        {
            var app = TestAccount.Start(installation.Host);
            try
            {
                var fns = (IFnsDCService)app.GetService("FnsDCService");
                var manage = (IDCManageService)app.GetService("DCManageService");
                var dcs = (IDCProviderService)app.GetService("DCProviderService");
                var dc = fns.CreateDC(installation.VatReport());
                // MoveToArchive and MoveFromArchive flip IsArchived, read back through a fresh
                // lookup each time.
                manage.MoveToArchive(dc.Id);
                Assert.True(dcs.FindDCById(dc.Id).IsArchived);
                manage.MoveFromArchive(dc.Id);
                Assert.False(dcs.FindDCById(dc.Id).IsArchived);
                // An unsent docflow can be removed; after Remove the lookup returns null and the
                // total drops by exactly one.
                Assert.True(manage.CanRemove(dc.Id));
                var count = dcs.GetAllDCsCount();
                manage.Remove(dc.Id);
                Assert.Null(dcs.FindDCById(dc.Id));
                Assert.Equal(count - 1, dcs.GetAllDCsCount());
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>
        /// Replies the client can't decrypt (their contents broken on the server) make a failed incoming docflow; requested
        /// again once the receipt is mended, the receipt arrives and only the protocol stays failed, until the legacy core
        /// requests it again.
        /// </summary>
        [Fact]
        public void FailedRepliesAreListedRequestedAgainAndRemoved()
        {
            var app = TestAccount.Start(installation.Host);
            try
            {
                var fns = (IFnsDCService)app.GetService("FnsDCService");
                var queue = (IJobQueueService)app.GetService("JobQueueService");
                var bad = (IBadDCService)app.GetService("BadDCService");
                var dc = Send(app);
                // Collects the content ids of the first document of every transaction after the
                // first in the server's copy of the docflow. The test treats the first two as the
                // receipt and the protocol.
                var replies = installation.Host.Store.Docflows.Single(d => d.Id == new Guid(dc.Id)).Transactions.Skip(1).Select(t => t.Documents[0].ContentId).ToList();
                // The original bytes are kept before being overwritten, so each can be put back
                // later.
                var receipt = installation.Host.Store.Contents[replies[0]];
                var protocol = installation.Host.Store.Contents[replies[1]];
                replies.ForEach(id => installation.Host.Store.Contents[id] = new byte[] {1, 2, 3});
                // At least one news job must be created.
                Assert.NotEmpty(fns.CreateRequestNewsJobs());
                // The failed count below is read only after WaitForResults returns.
                queue.Execute(null);
                queue.WaitForResults();
                // Both broken replies give one bad package entry each, so 2.
                Assert.Equal(2, Find(bad, dc).BadPackageInfos.Count);

                // Only the receipt is restored; the protocol stays broken.
                installation.Host.Store.Contents[replies[0]] = receipt;
                // The second argument is a fresh guid, and exactly one job must come back, for
                // this docflow.
                var jobs = bad.CreateRequestBadDocumentsJobs(Find(bad, dc).Id, Guid.NewGuid());
                Assert.Equal(new Guid(dc.Id), new Guid(jobs.Single().DCDescriptor.Id));
                queue.Execute(null);
                queue.WaitForResults();
                // One package, the protocol, still fails, and the receipt now shows up as a
                // deliveryNotification document.
                Assert.Single(Find(bad, dc).BadPackageInfos);
                Assert.Contains(((IDCProviderService)app.GetService("DCProviderService")).FindDCById(dc.Id).GetDocuments(), d => d.DocumentType == "deliveryNotification");

                // The legacy core lists it too and requests it again: the protocol, mended, arrives and nothing stays failed.
                var legacy = new LandaNexCoreCOMAdapter();
                legacy.Initialize("LandaNex.Integration.Tests", "1.0");
                // The protocol is restored before the legacy retry so the request can succeed.
                installation.Host.Store.Contents[replies[1]] = protocol;
                // The legacy core lists the failed docflow as a _BadDCInfo, matched here by
                // DocumentCirculationId.
                legacy.RetryRequestPackage(legacy.GetAllBadDCInfos().Cast<_BadDCInfo>().Single(i => i.DocumentCirculationId == new Guid(dc.Id)));
                queue.Execute(null);
                queue.WaitForResults();
                // With the protocol in as acceptanceResultPositive, nothing fails any more and the
                // failed entry is gone.
                Assert.Contains(((IDCProviderService)app.GetService("DCProviderService")).FindDCById(dc.Id).GetDocuments(), d => d.DocumentType == "acceptanceResultPositive");
                Assert.Null(Find(bad, dc));
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>
        /// A docflow new to the client (the server's record of a sent one under new ids) whose report can't be decrypted
        /// leaves no empty docflow behind; requested again once the report is mended, it arrives with its report and replies.
        /// </summary>
        [Fact]
        public void ANewDocflowWhoseReportFailsArrivesWholeWhenRequestedAgain()
        {
            var app = TestAccount.Start(installation.Host);
            try
            {
                var queue = (IJobQueueService)app.GetService("JobQueueService");
                var bad = (IBadDCService)app.GetService("BadDCService");
                var dcs = (IDCProviderService)app.GetService("DCProviderService");
                // Takes the server's record of a docflow just sent, to be given out again as new.
                var docflow = installation.Host.Store.FindDocflow(new Guid(Send(app).Id));
                // Fresh ids for the docflow, every transaction and every document mean nothing in
                // it matches what the client holds.
                docflow.Id = Guid.NewGuid();
                docflow.Transactions.ForEach(t => { t.Id = Guid.NewGuid(); t.Documents.ForEach(d => d.Id = Guid.NewGuid()); });
                var report = docflow.Transactions[0].Documents[0].ContentId;
                var content = installation.Host.Store.Contents[report];
                // The report's bytes are saved, then broken, before Touch and the news request.
                installation.Host.Store.Contents[report] = new byte[] {1, 2, 3};
                installation.Host.Store.Touch(docflow);
                ((IFnsDCService)app.GetService("FnsDCService")).CreateRequestNewsJobs();
                queue.Execute(null);
                queue.WaitForResults();
                // Checked by the new id, since the client's own sent docflow still has the old
                // one.
                Assert.Null(dcs.FindDCById(docflow.Id.ToString()));

                installation.Host.Store.Contents[report] = content;
                // The failed entry is found by its DCId, which is the new docflow id.
                bad.CreateRequestBadDocumentsJobs(bad.GetAllBadDCInfos().Single(i => new Guid(i.DCId) == docflow.Id).Id, Guid.NewGuid());
                queue.Execute(null);
                // Every job must finish without an Exception.
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
                Assert.Contains(dcs.FindDCById(docflow.Id.ToString()).GetDocuments(), d => d.DocumentType == "report");
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>A sent docflow can't be removed, its failed replies' entry can; unknown or malformed ids are refused, an unknown failed docflow's removal does nothing.</summary>
        [Fact]
        public void ASentDocflowAndUnknownIdsAreRefused()
        {
            var app = TestAccount.Start(installation.Host);
            try
            {
                var manage = (IDCManageService)app.GetService("DCManageService");
                var bad = (IBadDCService)app.GetService("BadDCService");
                var sent = Send(app);
                // A sent docflow reports CanRemove false, Remove throws, and the docflow is still
                // found afterwards.
                Assert.False(manage.CanRemove(sent.Id));
                Assert.Throws<IntegrationApplicationException>(() => manage.Remove(sent.Id));
                Assert.NotNull(((IDCProviderService)app.GetService("DCProviderService")).FindDCById(sent.Id));
                // Its failed replies' entry can be removed.
                installation.Host.Store.Docflows.Single(d => d.Id == new Guid(sent.Id)).Transactions.Skip(1).ToList().ForEach(t => installation.Host.Store.Contents[t.Documents[0].ContentId] = new byte[] {1});
                ((IFnsDCService)app.GetService("FnsDCService")).CreateRequestNewsJobs();
                var queue = (IJobQueueService)app.GetService("JobQueueService");
                // After the news request the broken replies form a failed entry, which Find must
                // return before RemoveBadDCInfo drops it.
                queue.Execute(null);
                queue.WaitForResults();
                bad.RemoveBadDCInfo(Find(bad, sent).Id);
                Assert.Null(Find(bad, sent));

                var unknown = Guid.NewGuid().ToString();
                // CanRemove, Remove and CreateRequestBadDocumentsJobs refuse a well-formed id no
                // docflow has. MoveToArchive and RemoveBadDCInfo refuse text that is not an id.
                Assert.Throws<IntegrationApplicationException>(() => manage.CanRemove(unknown));
                Assert.Throws<IntegrationApplicationException>(() => manage.Remove(unknown));
                Assert.Throws<IntegrationApplicationException>(() => manage.MoveToArchive("not an id"));
                Assert.Throws<IntegrationApplicationException>(() => bad.CreateRequestBadDocumentsJobs(unknown, Guid.NewGuid()));
                Assert.Throws<IntegrationApplicationException>(() => bad.RemoveBadDCInfo("not an id"));
                // RemoveBadDCInfo with an unknown, well-formed id neither throws nor changes the
                // number of entries.
                var count = bad.GetAllBadDCInfos().Count;
                bad.RemoveBadDCInfo(unknown);
                Assert.Equal(count, bad.GetAllBadDCInfos().Count);
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>
        /// Compares parsed Guids rather than strings, so the same id in a different case or format
        /// still matches. Returns null when there is no entry, and SingleOrDefault throws if two
        /// match.
        /// </summary>
        private static IBadDCInfoDescriptor Find(IBadDCService bad, IDCDescriptor dc)
        {
            return bad.GetAllBadDCInfos().SingleOrDefault(i => new Guid(i.DCId) == new Guid(dc.Id));
        }

        /// <summary>
        /// Makes a VAT report docflow through FnsDCService, sends it through the installation and
        /// returns its descriptor.
        /// </summary>
        private IDCDescriptor Send(IKELiteApp app)
        {
            var dc = ((IFnsDCService)app.GetService("FnsDCService")).CreateDC(installation.VatReport());
            installation.Send(app, dc);
            return dc;
        }

        private readonly LandaNexAppTests.Installation installation;
    }
}
