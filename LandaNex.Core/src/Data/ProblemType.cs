/*
 * How serious a found problem is: Warning is 0 and Error is 1.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public enum ProblemType
    {
        Warning,
        Error
    }
}
