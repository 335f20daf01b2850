/*
 * Builder step choosing the stop rule: a result predicate leads to a timeout step, an exception
 * type to an attempt-count step.
 */
namespace LandaNex.Common.Tools.Tools.Repeaters.Builders
{
    using System;

    using JetBrains.Annotations;

    public interface IRepeatCondition<TResult>
    {
        IRepeatTimeout<TResult> While([NotNull] Func<TResult, bool> condition);

        IRepeatAttempts<TResult> While([NotNull] Type exceptionType);
    }
}
