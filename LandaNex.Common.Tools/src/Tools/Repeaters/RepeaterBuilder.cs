/*
 * Fluent builder behind Repeat.Method. Each step stores one setting in a field and returns this
 * same object typed as the next interface, so the interfaces fix the order of calls. StopAfter
 * builds a Repeater from the method, the intervals and the result condition. StopAfterAttempt
 * builds an AttemptsRepeater from the method, the intervals and the exception type, and the field
 * that the other path would set stays null.
 */
namespace LandaNex.Common.Tools.Tools.Repeaters
{
    using System;

    using Builders;

    using TimeIntervals;

    internal class RepeaterBuilder<TResult> : IRepeatTimeIntervals<TResult>, IRepeatCondition<TResult>, IRepeatTimeout<TResult>, IRepeatAttempts<TResult>
    {
        private readonly Func<TResult> method;
        private ITimeIntervals timeIntervals;
        private Func<TResult, bool> condition;
        private Type exceptionType;

        internal RepeaterBuilder(Func<TResult> method)
        {
            if (method == null)
            {
                throw new ArgumentNullException("method");
            }

            this.method = method;
        }

        public IRepeatCondition<TResult> In(ITimeIntervals timeIntervals)
        {
            if (timeIntervals == null)
            {
                throw new ArgumentNullException("timeIntervals");
            }

            this.timeIntervals = timeIntervals;
            return this;
        }

        public IRepeatTimeout<TResult> While(Func<TResult, bool> condition)
        {
            if (condition == null)
            {
                throw new ArgumentNullException("condition");
            }

            this.condition = condition;
            return this;
        }

        public IRepeatAttempts<TResult> While(Type exceptionType)
        {
            if (exceptionType == null)
            {
                throw new ArgumentNullException("exceptionType");
            }

            this.exceptionType = exceptionType;
            return this;
        }

        public IRepeatResultGetter<TResult> StopAfter(TimeSpan timeoutSpan)
        {
            // The settings are passed to the constructor at this point, so later calls on the
            // builder do not change a repeater that was already built.
            return new Repeater<TResult>(method, timeIntervals, condition, timeoutSpan);
        }

        public IRepeatResultGetter<TResult> StopAfterAttempt(int attemptsCount)
        {
            return new AttemptsRepeater<TResult>(method, timeIntervals, exceptionType, attemptsCount);
        }
    }
}
