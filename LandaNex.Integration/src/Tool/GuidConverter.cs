/*
 * Gives COM callers conversions between Guid values and strings in both directions.
 */
using System;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Tool
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("651049D7-1767-4709-81A8-78D305073D89")]
    [RegisteredComType]
    [Obsolete("Этот класс предназначен только для использования интеграторами.")]
    [OldCOMType]
    public class GuidConverter : _GuidConverter
    {
        public string GuidToString(Guid g)
        {
            // Uses the default D format: lowercase hex digits in hyphen-separated groups of 8, 4,
            // 4, 4 and 12.
            return g.ToString();
        }

        public Guid StringToGuid(string s)
        {
            // Throws FormatException for text that is not a Guid and ArgumentNullException for
            // null.
            return new Guid(s);
        }
    }
}
