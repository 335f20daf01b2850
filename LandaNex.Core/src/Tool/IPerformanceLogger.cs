/*
 * Measure returns an IDisposable, and Logger returns an IPerformanceLogger for a format message
 * and args.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public interface IPerformanceLogger
    {
        IDisposable Measure();
        IPerformanceLogger Logger(string formatMessage, params object[] args);
    }
}
