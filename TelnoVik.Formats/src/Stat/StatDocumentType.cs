/*
 * Stat document kinds; Unknown is listed first, so it is the default value.
 */
namespace TelnoVik.Formats.Stat
{
    public enum StatDocumentType
    {
        Unknown,
        Report,
        Draft,
        Bunch
    }
}
