/*
 * Lists Monitor entries for statistics; the sequence is never null but may be empty.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics.Machine
{
    public interface IMonitorProvider
    {
        [NotNull]
        IEnumerable<Monitor> GetMonitors();
    }
}
