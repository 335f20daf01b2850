/*
 * Supplies the same pause length on every Next read. Instances are created only through the two
 * factory methods.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Repeaters.TimeIntervals
{
    public class ConstantTimeIntervals : ITimeIntervals
    {
        private ConstantTimeIntervals(long timeInMilliseconds)
        {
            Next = TimeSpan.FromMilliseconds(timeInMilliseconds);
        }

        public static ConstantTimeIntervals FromMilliseconds(long timeInMilliseconds)
        {
            return new ConstantTimeIntervals(timeInMilliseconds);
        }

        public static ConstantTimeIntervals FromSeconds(int timeInSeconds)
        {
            // Multiplying by 1000L does the arithmetic in long, so large second counts do not
            // overflow int. For example, 30 seconds gives 30000 ms.
            return new ConstantTimeIntervals(timeInSeconds * 1000L);
        }

        public TimeSpan Next { get; private set; }
    }
}
