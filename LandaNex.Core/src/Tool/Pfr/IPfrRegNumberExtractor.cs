/*
 * Extracts a registration number either from bunch descriptors, where the result may be null, or
 * from a whole IPFRReportDC, where it is declared non-null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Pfr
{
    public interface IPfrRegNumberExtractor
    {
        [CanBeNull]
        string ExtractFrom([NotNull] IList<IPfrBunchDescriptor> bunchDescriptors);
        [NotNull]
        string ExtractFrom([NotNull] IPFRReportDC dc);
    }
}
