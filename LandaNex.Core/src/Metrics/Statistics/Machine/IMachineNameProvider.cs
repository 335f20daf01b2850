/*
 * Supplies a machine name for statistics; it may be null.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics.Machine
{
    public interface IMachineNameProvider
    {
        [CanBeNull]
        string Name { get; }
    }
}
