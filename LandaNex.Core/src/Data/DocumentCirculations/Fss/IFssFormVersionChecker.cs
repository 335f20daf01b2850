/*
 * Decides whether a given form version string counts as a DC API V2 version.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss
{
    public interface IFssFormVersionChecker
    {
        bool IsDcApiV2FormVersion(string formVersion);
    }
}
