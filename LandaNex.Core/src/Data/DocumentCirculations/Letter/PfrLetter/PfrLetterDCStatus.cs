/*
 * Pfr letter states with explicit values 0 to 3, from New to Delivered.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter
{
    public enum PfrLetterDCStatus
    {
        New = 0,
        Incoming = 1,
        Outgoing = 2,
        Delivered = 3
    }
}
