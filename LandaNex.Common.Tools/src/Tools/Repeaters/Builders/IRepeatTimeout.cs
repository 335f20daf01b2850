/*
 * Reached from the predicate While; StopAfter bounds the repetition by a TimeSpan.
 */
namespace LandaNex.Common.Tools.Tools.Repeaters.Builders
{
    using System;

    public interface IRepeatTimeout<TResult>
    {
        IRepeatResultGetter<TResult> StopAfter(TimeSpan timeoutSpan);
    }
}
