/*
 * Protocol outcomes with implicit values 0 to 3, where NonFormal is the default.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport
{
    public enum ProtocolResult
    {
        NonFormal,
        Positive,
        PositiveWithWarnings,
        Negative
    }
}
