/*
 * Builder step that takes an ITimeIntervals and hands back the condition step.
 */
namespace LandaNex.Common.Tools.Tools.Repeaters.Builders
{
    using TimeIntervals;

    using JetBrains.Annotations;

    public interface IRepeatTimeIntervals<TResult>
    {
        IRepeatCondition<TResult> In([NotNull] ITimeIntervals timeIntervals);
    }
}
