/*
 * Interval source that yields the same pause every time, set in whole seconds; e.g. FromSeconds(5)
 * always gives 5 seconds.
 */
namespace LandaNex.Common.Tools.Tools.Repeaters.TimeIntervals
{
    using System;

    public class ConstantTimeIntervals : ITimeIntervals
    {
        private ConstantTimeIntervals(TimeSpan next)
        {
            Next = next;
        }

        public static ConstantTimeIntervals FromSeconds(int timeInSeconds)
        {
            return new ConstantTimeIntervals(TimeSpan.FromSeconds(timeInSeconds));
        }

        public TimeSpan Next { get; private set; }
    }
}
