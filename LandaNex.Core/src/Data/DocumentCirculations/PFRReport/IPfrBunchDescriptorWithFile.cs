/*
 * Pairs a bunch File with its descriptor; the descriptor factory's File overloads return this
 * pairing.
 */
using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public interface IPfrBunchDescriptorWithFile
    {
        File File { get; }

        IPfrBunchDescriptor PfrBunchDescriptor { get; }
    }
}
