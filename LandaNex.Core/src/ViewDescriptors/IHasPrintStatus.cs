/*
 * Declares a print form status for descriptors that carry one.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors
{
    public interface IHasPrintStatus
    {
        PrintFormStatus PrintStatus { get; }
    }
}
