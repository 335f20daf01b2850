/*
 * Interval source read through Next; each read may yield a different TimeSpan.
 */
namespace LandaNex.Common.Tools.Tools.Repeaters.TimeIntervals
{
    using System;

    public interface ITimeIntervals
    {
        TimeSpan Next { get; }
    }
}
