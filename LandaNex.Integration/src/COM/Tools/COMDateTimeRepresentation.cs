/*
 * Converts dates to and from the round-trip text form used by the COM layer.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools
{
    [ComVisible(false)]
    public static class COMDateTimeRepresentation
    {
        [NotNull]
        public static string ToCanonicalString(this DateTime dateTime)
        {
            // The "o" format keeps every tick and marks the Kind: Utc ends in Z, Local ends in an
            // offset, and Unspecified ends in neither.
            return dateTime.ToString("o");
        }

        [CanBeNull]
        public static string ToCanonicalString(this DateTime? dateTime)
        {
            if (!dateTime.HasValue)
                return null;
            return dateTime.Value.ToCanonicalString();
        }

        public static DateTime ToLocalDateTime([NotNull] this string sourceValue)
        {
            // Text that carries Z or an offset is converted to local time; unparsable text throws
            // FormatException.
            return DateTime.Parse(sourceValue, CultureInfo.InvariantCulture);
        }
    }
}
