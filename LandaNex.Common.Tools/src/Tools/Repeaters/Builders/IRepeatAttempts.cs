/*
 * Reached from While(Type); StopAfterAttempt caps the attempts and yields the result getter.
 */
namespace LandaNex.Common.Tools.Tools.Repeaters.Builders
{
    public interface IRepeatAttempts<TResult>
    {
        IRepeatResultGetter<TResult> StopAfterAttempt(int attemptsCount);
    }
}
