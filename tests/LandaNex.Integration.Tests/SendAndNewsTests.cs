using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Tasks;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;
using Xunit;

namespace LandaNex.Integration.Tests
{
    /// <summary>
    /// An FNS report docflow sent through the job queue, and the news of its account fetched, on an account
    /// whose organization the report names and whose certificate the CryptoAPI stand-in's store holds.
    /// </summary>
    public class SendAndNewsTests : IClassFixture<LandaNexAppTests.Installation>
    {
        public SendAndNewsTests(LandaNexAppTests.Installation installation)
        {
            this.installation = installation;
        }

        [Fact]
        public void AReportDocflowIsSentThroughTheQueueAndItsNewsFetched()
        {
            var app = Start(out var accountId);
            try
            {
                var fns = (IFnsDCService)app.GetService("FnsDCService");
                var queue = (IJobQueueService)app.GetService("JobQueueService");
                var dc = fns.CreateDC(installation.VatReport());
                // The check job has to run before CanSend turns true. Execute(null) runs with no
                // decision maker.
                fns.CreateCheckJob(dc.Id);
                queue.Execute(null);
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
                Assert.True(fns.CanSend(dc.Id));
                var send = fns.CreateSendJob(dc.Id);
                Assert.Equal(dc.Id, send.DCDescriptor.Id);
                // This counts the jobs that start in the send run, the only run after the handler
                // is added.
                var before = 0;
                queue.BeforeJobExecution += (job, index, count) => before++;
                queue.Execute(null);
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
                Assert.True(before > 0);
                Assert.Contains(installation.Host.Store.Docflows, d => d.Id == new Guid(dc.Id));
                // Once sent, a docflow can no longer be sent.
                Assert.False(fns.CanSend(dc.Id));

                var dcs = (IDCProviderService)app.GetService("DCProviderService");
                // The status is read before the news run, so the change it makes can be seen.
                var sentStatus = dcs.FindDCById(dc.Id).Status;
                Assert.NotEmpty(fns.CreateRequestNewsJobsForAccounts(new[] {accountId}));
                queue.Execute(null);
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
                // The server's receipt and positive acceptance result, received, make the docflow delivered (Fns534ReportDCStatus.Accepted).
                Assert.Equal("sent->delivered", sentStatus + "->" + dcs.FindDCById(dc.Id).Status);
                // The replies come encrypted to the account's certificate and signed by the server's: stored decrypted, with
                // their signatures, and the date confirmation's send time (the server's time of arrival) set on the docflow.
                var received = dcs.FindDCById(dc.Id);
                var replies = received.GetDocuments().Where(d => new[] {"reportDateConfirmation", "deliveryNotification", "acceptanceResultPositive"}.Contains(d.DocumentType)).ToList();
                Assert.Equal(3, replies.Count);
                Assert.All(replies, d => Assert.StartsWith("<?xml", Encoding.UTF8.GetString(d.Content)));
                Assert.All(replies, d => Assert.NotEmpty(d.GetSignatures()));
                // The server's time is converted to local time and compared to the second, through
                // one format.
                var arrival = installation.Host.Store.Docflows.Single(d => d.Id == new Guid(dc.Id)).SendDateTime.ToLocalTime();
                Assert.Equal(arrival.ToString("dd.MM.yyyy HH:mm:ss"), received.SendTime?.ToString("dd.MM.yyyy HH:mm:ss"));
            }
            finally
            {
                app.Shutdown();
            }
        }

        [Fact]
        public void ADocflowNotCheckedOrUnknownIsNotSent()
        {
            var app = Start(out _);
            try
            {
                var fns = (IFnsDCService)app.GetService("FnsDCService");
                var dc = fns.CreateDC(installation.VatReport());
                Assert.False(fns.CanSend(dc.Id));
                Assert.Throws<IntegrationApplicationException>(() => fns.CreateSendJob(dc.Id));
                Assert.Throws<IntegrationApplicationException>(() => fns.CanSend("not an id"));
                Assert.Throws<IntegrationApplicationException>(() => fns.CreateSendJob(Guid.NewGuid().ToString()));
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>News of an account the server no longer knows: the job fails, and the decision maker's answer ends it.</summary>
        [Fact]
        public void AFailedJobIsReportedAndEndedAsTheDecisionMakerAnswers()
        {
            var app = Start(out var accountId);
            // The server's accounts are copied so that the finally block can restore them after
            // the Clear below makes the news job fail.
            var known = installation.Host.Store.Accounts.ToList();
            try
            {
                var fns = (IFnsDCService)app.GetService("FnsDCService");
                var queue = (IJobQueueService)app.GetService("JobQueueService");
                installation.Host.Store.Accounts.Clear();
                var news = fns.CreateRequestNewsJobsForAccounts(new[] {accountId});
                Assert.NotEmpty(news);
                Exception reported = null;
                var completed = new System.Threading.ManualResetEventSlim();
                // Only the first exception reported is kept.
                queue.AfterJobExecution += (job, index, count, exception) => reported = reported ?? exception;
                queue.ExecutionCompleted += () => completed.Set();
                // "Cancel" is given to every failed job. Each call is recorded in Failed.
                var maker = new DecisionMaker("Cancel");
                queue.Execute(maker);
                Assert.Contains(queue.WaitForResults(), job => job.Id == news.First().Id && job.Exception != null);
                Assert.NotNull(reported);
                Assert.NotEmpty(maker.Failed);
                Assert.True(completed.Wait(TimeSpan.FromSeconds(30)));
                Assert.True(queue.IsEmpty);
                // An id of no known account gives no news jobs, and no exception.
                Assert.Empty(fns.CreateRequestNewsJobsForAccounts(new[] {Guid.NewGuid().ToString()}));
            }
            finally
            {
                // Except keeps the restore from adding an account twice.
                installation.Host.Store.Accounts.AddRange(known.Except(installation.Host.Store.Accounts));
                app.Shutdown();
            }
        }

        /// <summary>A run cancelled while its first job starts ends after that job, and the queue runs again afterwards.</summary>
        [Fact]
        public void CancelExecuteStopsTheRunBeforeTheNextJob()
        {
            var app = Start(out var accountId);
            try
            {
                var fns = (IFnsDCService)app.GetService("FnsDCService");
                var queue = (IJobQueueService)app.GetService("JobQueueService");
                fns.CreateCheckJob(fns.CreateDC(installation.VatReport()).Id);
                Assert.NotEmpty(fns.CreateRequestNewsJobsForAccounts(new[] {accountId}));
                var started = 0;
                var completed = new System.Threading.ManualResetEventSlim();
                // The run is cancelled while its first job starts. With the check job and the news
                // jobs queued, started staying 1 shows the next job never began.
                queue.BeforeJobExecution += (job, index, count) =>
                    {
                        if(started++ == 0)
                            queue.CancelExecute();
                    };
                queue.ExecutionCompleted += () => completed.Set();
                queue.Execute(null);
                Assert.True(completed.Wait(TimeSpan.FromSeconds(60)));
                Assert.Equal(1, started);
                // The cancelled run leaves no failed job.
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>The legacy core's news jobs driven by its job executer a step at a time, as an integrator's loop does.</summary>
        [Fact]
        public void TheLegacyJobExecuterRunsAndCancelsNewsJobsStepByStep()
        {
            var app = Start(out _);
            try
            {
                var legacy = new LandaNexCoreCOMAdapter();
                legacy.Initialize("LandaNex.Integration.Tests", "1.0");
                var executer = legacy.JobExecuter;
                // RequestLog queues news jobs. HasUnexecutedJob sees them only after PrepareStart.
                legacy.RequestLog();
                executer.PrepareStart();
                Assert.True(executer.HasUnexecutedJob());
                var job = executer.Jobs.Cast<_Job>().First();
                Assert.True(executer.CanCancelJob(job));
                executer.CancelJob(job, true);
                Assert.False(executer.HasUnexecutedJob());

                legacy.RequestLog();
                executer.PrepareStart();
                while(executer.HasUnexecutedJob())
                {
                    Assert.NotNull(executer.ActiveJob);
                    try
                    {
                        executer.ExecuteActiveJob();
                    }
                    catch(Exception)
                    {
                        // A failing job is skipped when that is allowed and cancelled otherwise,
                        // so the loop moves on instead of running it again.
                        if(executer.CanSkipActiveJob())
                            executer.SkipActiveJob();
                        else
                            executer.CancelActiveJob();
                    }
                }
                executer.PrepareFinish();
            }
            finally
            {
                app.Shutdown();
            }
        }

        private class DecisionMaker : IJobDecisionMaker
        {
            public DecisionMaker(string decision)
            {
                this.decision = decision;
            }

            public string MakeDecision(IJobDescriptor failedJob, Exception error)
            {
                Failed.Add(failedJob);
                return decision;
            }

            public List<IJobDescriptor> Failed { get; } = new List<IJobDescriptor>();
            private readonly string decision;
        }

        private IKELiteApp Start(out string accountId)
        {
            var app = TestAccount.Start(installation.Host);
            // TestAccount.Start has made the account; its first one is the account used by these
            // tests.
            accountId = TestAccount.Service(app).GetAllAccounts().First().Id;
            // The report's inspection, whose certificate (the server's) the report is encrypted to.
            installation.AddControllingUnit("7702", "Fns", "ИФНС России № 2 по г. Москве");
            return app;
        }

        private readonly LandaNexAppTests.Installation installation;
    }
}
