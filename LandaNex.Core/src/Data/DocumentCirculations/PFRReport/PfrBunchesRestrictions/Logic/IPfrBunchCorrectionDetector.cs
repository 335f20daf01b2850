/*
 * Decides whether a bunch descriptor describes a correction bunch.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions.Logic
{
    public interface IPfrBunchCorrectionDetector
    {
        bool IsCorrection(IPfrBunchDescriptor pfrBunchDescriptor);
    }
}
