/*
 * Supplies a TimeSpan through Next; instances are passed to the repeat chain's In step.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Repeaters.TimeIntervals
{
	public interface ITimeIntervals
	{
		TimeSpan Next { get; }
	}
}
