/*
 * Method starts the fluent chain by wrapping the delegate in a RepeaterBuilder.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Repeaters
{
	public class Repeat
	{
		public static IRepeatTimeIntervals<TResult> Method<TResult>(Func<TResult> method)
		{
			return new RepeaterBuilder<TResult>(method);
		}
	}
}
