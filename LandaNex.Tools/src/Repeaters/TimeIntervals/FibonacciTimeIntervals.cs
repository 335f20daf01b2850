/*
 * Yields pauses of 1, 1, 2, 3, 5, 8 seconds and so on, advancing its state on each read of Next.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Repeaters.TimeIntervals
{
    public class FibonacciTimeIntervals : ITimeIntervals
    {
        public TimeSpan Next
        {
            get
            {
                // The current value is captured before the fields shift. result starts at 1, and
                // first and second start at 0.
                var result = TimeSpan.FromSeconds(this.result);
                first = second;
                second = this.result;
                this.result = first + second;
                return result;
            }
        }

        private int result = 1, first, second;
    }
}
