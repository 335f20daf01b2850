namespace LandaNex.Common.Tools.Tools.Repeaters
{
    using System;
    using System.Diagnostics;
    using System.Threading;

    using Builders;

    using TimeIntervals;

    /// <summary>
    /// Calls the method until the condition turns false or the timeout passes, sleeping between
    /// attempts for whatever the interval source yields next. At least one call is always made;
    /// on timeout the last result is returned as is.
    /// </summary>
    internal class Repeater<TResult> : IRepeatResultGetter<TResult>
    {
        private readonly Func<TResult> method;
        private readonly ITimeIntervals timeIntervals;
        private readonly Func<TResult, bool> condition;
        private readonly TimeSpan timeoutSpan;

        internal Repeater(Func<TResult> method, ITimeIntervals timeIntervals, Func<TResult, bool> condition, TimeSpan timeoutSpan)
        {
            this.method = method;
            this.timeIntervals = timeIntervals;
            this.condition = condition;
            this.timeoutSpan = timeoutSpan;
        }

        public TResult Result
        {
            get
            {
                var stopwatch = Stopwatch.StartNew();
                while (true)
                {
                    var result = method();
                    if (!condition(result) || stopwatch.Elapsed > timeoutSpan)
                    {
                        return result;
                    }

                    Thread.Sleep(timeIntervals.Next);
                }
            }
        }
    }
}
