/*
 * Creates a concrete group item from a bunch File.
 */
using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesGrouping
{
    public interface IPfrBunchGroupItemFactory
    {
        PfrBunchGroupItem Create(File file);
    }
}
