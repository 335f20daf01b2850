/*
 * Fluent repeat step: While takes a non-null predicate over the result and leads to the timeout
 * step.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Repeaters
{
	public interface IRepeatCondition<TResult>
	{
		IRepeatTimeout<TResult> While([NotNull] Func<TResult, bool> condition);
	}
}
