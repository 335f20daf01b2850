/*
 * First fluent repeat step: the chain runs In, then While, then StopAfter, then Result; In takes
 * non-null ITimeIntervals.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Repeaters.TimeIntervals;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Repeaters
{
	public interface IRepeatTimeIntervals<TResult>
	{
		IRepeatCondition<TResult> In([NotNull] ITimeIntervals timeIntervals);
	}
}
