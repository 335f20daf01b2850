/*
 * Calls a function repeatedly and returns its last result. Between calls it sleeps for the
 * intervals an ITimeIntervals supplies, continuing while a condition on the result holds and the
 * timeout has not passed. The condition means "keep going": a false result stops the loop at once.
 * Each read of Result starts a fresh stopwatch and loop, but the interval source keeps its own
 * state across reads.
 */
using System;
using System.Diagnostics;
using System.Threading;

using TelnoVik.GARLENOR.LandaNex.Tools.Repeaters.TimeIntervals;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Repeaters
{
    internal class Repeater<TResult> : IRepeatResultGetter<TResult>
    {
        internal Repeater([NotNull] Func<TResult> method, [NotNull] ITimeIntervals timeIntervals, [NotNull] Func<TResult, bool> condition, TimeSpan timeoutSpan)
        {
            if(method == null)
                throw new ArgumentNullException("method");
            if(timeIntervals == null)
                throw new ArgumentNullException("timeIntervals");
            if(condition == null)
                throw new ArgumentNullException("condition");
            this.method = method;
            this.timeIntervals = timeIntervals;
            this.condition = condition;
            this.timeoutSpan = timeoutSpan;
        }

        public TResult Result
        {
            get
            {
                var stopWatch = new Stopwatch();
                try
                {
                    stopWatch.Start();
                    TResult result;
                    while(true)
                    {
                        // The method always runs at least once, even with a zero timeout.
                        result = method();
                        // ReSharper disable InvocationIsSkipped
                        if(!condition(result)) break;
                        // Time is checked after each call and before sleeping, so the total can
                        // exceed timeoutSpan by one call's duration. On timeout the last result is
                        // returned even though the condition still holds.
                        if(TimeIsOver(stopWatch)) break;
                        Thread.Sleep(timeIntervals.Next);
                        // ReSharper restore InvocationIsSkipped
                    }
                    return result;
                }
                finally
                {
                    stopWatch.Stop();
                }
            }
        }

        private bool TimeIsOver([NotNull] Stopwatch stopwatch)
        {
            return stopwatch.Elapsed > timeoutSpan;
        }

        private readonly Func<TResult> method;
        private readonly ITimeIntervals timeIntervals;
        private readonly Func<TResult, bool> condition;
        private readonly TimeSpan timeoutSpan;
    }
}
