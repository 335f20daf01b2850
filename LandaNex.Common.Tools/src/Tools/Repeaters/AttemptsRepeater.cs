namespace LandaNex.Common.Tools.Tools.Repeaters
{
    using System;
    using System.Threading;

    using Builders;

    using TimeIntervals;

    /// <summary>
    /// Calls the method again while it throws the given exception type (or a subtype), sleeping
    /// between attempts; the last attempt's exception, or any other exception, goes to the caller.
    /// </summary>
    internal class AttemptsRepeater<TResult> : IRepeatResultGetter<TResult>
    {
        private readonly Func<TResult> method;
        private readonly ITimeIntervals timeIntervals;
        private readonly Type exceptionType;
        private readonly int attemptsCount;

        internal AttemptsRepeater(Func<TResult> method, ITimeIntervals timeIntervals, Type exceptionType, int attemptsCount)
        {
            this.method = method;
            this.timeIntervals = timeIntervals;
            this.exceptionType = exceptionType;
            this.attemptsCount = attemptsCount;
        }

        public TResult Result
        {
            get
            {
                for (var attempt = 1; ; attempt++)
                {
                    try
                    {
                        return method();
                    }
                    catch (Exception exception)
                    {
                        if (attempt >= attemptsCount || !exceptionType.IsInstanceOfType(exception))
                        {
                            throw;
                        }
                    }

                    Thread.Sleep(timeIntervals.Next);
                }
            }
        }
    }
}
