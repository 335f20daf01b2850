/*
 * Converts a digit character to its value by subtracting '0', so '7' gives 7; other characters
 * give numbers outside 0–9.
 */
namespace TelnoVik.GARLENOR.DOM.Helpers
{
    internal static class CharExtension
    {
        internal static int ToInt(this char c)
        {
            return c - (char)0x30;
        }
    }
}
