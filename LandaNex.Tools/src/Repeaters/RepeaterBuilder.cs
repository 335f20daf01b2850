/*
 * Collects the parts of a repeater one step at a time: In stores the interval set, While stores
 * the condition, and StopAfter builds a Repeater from everything stored. Each step returns this
 * same instance typed as the next step's interface, so the types lead callers through Method, In,
 * While and StopAfter in that order.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Tools.Repeaters.TimeIntervals;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Repeaters
{
    internal class RepeaterBuilder<TResult> : IRepeatTimeIntervals<TResult>,
		IRepeatCondition<TResult>,
		IRepeatTimeout<TResult>
	{
		#region Constructors and Destructor

		internal RepeaterBuilder([NotNull] Func<TResult> method)
		{
			if (method == null)
				throw new ArgumentNullException("method");
			this.method = method;
		}

		#endregion

		#region Implementation of IRepeatTimeIntervals<out TResult>

		public IRepeatCondition<TResult> In(ITimeIntervals timeIntervals)
		{
			if (timeIntervals == null)
				throw new ArgumentNullException("timeIntervals");
			this.timeIntervals = timeIntervals;
			return this;
		}

		#endregion

		#region Implementation of IRepeatCondition<out TResult>

		public IRepeatTimeout<TResult> While(Func<TResult, bool> condition)
		{
			if(condition == null)
				throw new ArgumentNullException("condition");
			this.condition = condition;
			return this;
		}

		#endregion

		#region Implementation of IRepeatTimeout<TResult>

        /// <summary>
        /// Relies on In and While having stored their values first; the typed chain is what leads
        /// callers there.
        /// </summary>
        public IRepeatResultGetter<TResult> StopAfter(TimeSpan timeoutSpan)
        {
			return new Repeater<TResult>(method, timeIntervals, condition, timeoutSpan);
        }

		#endregion

		#region Fields

		private readonly Func<TResult> method;
		private ITimeIntervals timeIntervals;
		private Func<TResult, bool> condition;

		#endregion
	}
}
