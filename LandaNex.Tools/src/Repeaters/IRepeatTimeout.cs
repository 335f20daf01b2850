/*
 * Fluent repeat step: StopAfter takes a TimeSpan limit and yields the result getter.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Repeaters
{
	public interface IRepeatTimeout<TResult>
	{
		IRepeatResultGetter<TResult> StopAfter(TimeSpan timeoutSpan);
	}
}
