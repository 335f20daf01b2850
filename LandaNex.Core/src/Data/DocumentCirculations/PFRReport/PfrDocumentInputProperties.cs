/*
 * Holds the key name for the upfr code among document input properties.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public static class PfrDocumentInputProperties
    {
        public const string UpfrCode = "UpfrCode";
    }
}
