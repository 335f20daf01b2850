/*
 * Checks that cancelling a CommandsBackgroundWorker in the middle of a run flags the command it is
 * executing as stopping and lets that command end, while the command queued behind it is neither
 * flagged nor started.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Tools.Commands;
using TelnoVik.GARLENOR.LandaNex.Tools.Worker;
using Xunit;

namespace LandaNex.Tools.Tests
{
    public class CommandsBackgroundWorkerTests
    {
        /// <summary>Runs until it is flagged as stopping, at most 10 seconds.</summary>
        private sealed class StoppableCommand : Command
        {
            /// <summary>
            /// The test waits on Started so that it cancels only once Execute is really running,
            /// and on Ended to see that the loop has finished.
            /// </summary>
            public readonly ManualResetEvent Started = new ManualResetEvent(false);
            public readonly ManualResetEvent Ended = new ManualResetEvent(false);

            public override void Execute()
            {
                Started.Set();
                // OnStopping is polled every 20 ms for at most 500 rounds, so 500 × 20 ms bounds a
                // run that is never flagged at about 10 seconds.
                for (var i = 0; i < 500 && !OnStopping; i++)
                    Thread.Sleep(20);
                Ended.Set();
            }
        }

        /// <summary>
        /// Processor hooks that do nothing, so only the worker itself acts on the commands.
        /// </summary>
        private sealed class NoProcessor : IWorkerProcessor<ICommand>
        {
            public void Before(ICommand work) {}
            public void After(ICommand work, object result) {}
            public void Failed(ICommand work, Exception exception) {}
            public void Completed(CompletedState state) {}
        }

        [Fact]
        public void CancelStopsTheRunningCommandAndLeavesTheWaitingOneUnflagged()
        {
            var running = new StoppableCommand();
            var waiting = new StoppableCommand();
            var worker = new CommandsBackgroundWorker(new Form(), new CommandWorkerQueue(new ICommand[] {running, waiting}), new NoProcessor());
            worker.Run();
            Assert.True(running.Started.WaitOne(5000));

            worker.CancelAsync();

            Assert.True(running.Ended.WaitOne(5000));
            Assert.True(running.OnStopping);
            Assert.False(waiting.OnStopping);
            // A 500 ms wait with no start shows that the worker did not move on to the queued
            // command after the cancel.
            Assert.False(waiting.Started.WaitOne(500));
        }
    }
}
