/*
 * Returns one-second pauses for the first five reads of Next and five-second pauses for every read
 * after that.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Repeaters.TimeIntervals
{
    public class MixedTimeIntervals : ITimeIntervals
    {
        public TimeSpan Next
        {
            get
            {
                // counter starts at 1 and reaches 6 after five reads, after which it stops
                // changing.
                if(counter > 5)
                    return fiveSecondsTimeSpan;
                counter++;
                return oneSecondTimeSpan;
            }
        }

        private int counter = 1;
        private readonly TimeSpan oneSecondTimeSpan = TimeSpan.FromSeconds(1);
        private readonly TimeSpan fiveSecondsTimeSpan = TimeSpan.FromSeconds(5);
    }
}
