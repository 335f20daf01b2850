/*
 * Checks how TechnologicalDocumentPrintTaskValidator answers a print task status from the print
 * service, with stubs in place of its two dependencies. CountingExecutor counts transactions
 * without running them, and NoDriveInformation refuses lookups. The test can therefore see whether
 * the validator opens a transaction, and any call that reaches a stub's throwing member ends the
 * test with the wrong exception.
 */
using System;
using Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentsPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common;
using TelnoVik.GARLENOR.LandaNex.Tools.Compression;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using Xunit;
using PrintStatus = Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs.PrintStatus;

namespace LandaNex.Core.Tests
{
    public class TechnologicalDocumentPrintTaskValidatorTests
    {
        /// <summary>A print task that the service still initializes keeps its id and is polled again; a failed one loses its id to be created anew.</summary>
        [Fact]
        public void AnInitializingTaskKeepsItsIdAndAFailedOneIsRecreated()
        {
            var executor = new CountingExecutor();
            var validator = new TechnologicalDocumentPrintTaskValidator(new NoDriveInformation(), executor);
            var dc = new Fns534ReportDC(Guid.NewGuid(), DateTime.Now);
            var document = new ErrorMessageDocument(dc, new DocumentContent(Guid.NewGuid(), new MemoryData(new byte[] {1}), new FrameworkGzip()), ContentType.Xml, DateTime.Now);
            // The account comes from Account's nonpublic constructor through Activator, and the
            // same document fills both document positions.
            var taskData = new TechnologicalDocumentPrintingBackgroundTaskData((IAccount)Activator.CreateInstance(typeof(Account), true), Guid.NewGuid(), dc, document, document,
                                                                               new TechnologicalDocumentPrintTaskInfo(Guid.NewGuid(), DateTime.Now));
            var task = new BackgroundTask(typeof(TechnologicalDocumentPrintTaskValidator));

            // Initializing must throw BackgroundTaskClientException and open no transaction.
            // Assert.Throws checks the exact type, so a NotSupportedException from Execute or
            // GetOrCreateFor would fail here.
            Assert.Throws<BackgroundTaskClientException>(() => validator.Validate(task, taskData, new PrintTaskDTO {Status = PrintStatus.Initializing}));
            Assert.Equal(0, executor.Transactions);
            // Fail also throws, this time after exactly one transaction. The count is cumulative
            // over both calls, so 1 confirms that the Initializing call added none.
            Assert.Throws<BackgroundTaskClientException>(() => validator.Validate(task, taskData, new PrintTaskDTO {Status = PrintStatus.Fail}));
            Assert.Equal(1, executor.Transactions);
        }

        private class CountingExecutor : IDBQueryExecutor
        {
            public int Transactions { get; private set; }

            public TResult Execute<T, TResult>(Func<T, TResult> function) => throw new NotSupportedException();

            /// <summary>
            /// Counts the call but never invokes action, so no database is touched.
            /// </summary>
            public void ExecuteInTransaction<T>(Action<T> action, bool concurrentTransaction = false) => Transactions++;

            public void ExecuteInTransaction<R, S, T>(Action<R, S, T> action, bool concurrentTransaction = false) => Transactions++;
        }

        private class NoDriveInformation : ITechnologicalDocumentPrintingDriveInformationManager
        {
            /// <summary>
            /// Any lookup of drive information fails the test.
            /// </summary>
            public DocumentToPrintDriveInformation GetOrCreateFor(IDocument document) => throw new NotSupportedException();

            public void RemoveFor(params IDocument[] documents)
            {
            }
        }
    }
}
