/*
 * Final step of both builder chains; Result exposes the repeated operation's outcome.
 */
namespace LandaNex.Common.Tools.Tools.Repeaters.Builders
{
    public interface IRepeatResultGetter<TResult>
    {
        TResult Result { get; }
    }
}
