/*
 * Adv bunch descriptor that adds a nullable Szv count and a non-null sequence of Szv names.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public interface IAdvPfrBunchDescriptor : IPfrBunchDescriptor
    {
        int? SzvCount { get; } // null - документ сломан
        [NotNull]
        IEnumerable<string> SzvNames { get; }
    }
}
