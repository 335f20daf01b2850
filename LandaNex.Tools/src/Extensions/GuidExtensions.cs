/*
 * Guid string helpers. One formats a Guid as 32 hex digits without hyphens and passes null through
 * for nullable Guids. Another checks a string's format by parsing it without letting the exception
 * escape.
 */
using System;
namespace TelnoVik.GARLENOR.LandaNex.Tools.Extensions
{
    public static class GuidExtensions
    {
        [Obsolete("ToNumericString is obsolete. Use LandaNex.Common.Tools.Extensions.GuidExtensions.ToNString instead")]
        [NotNull]
        public static string ToNumericString(this Guid guid)
        {
            return guid.ToString("N");
        }

        [Obsolete("ToNumericString is obsolete. Use LandaNex.Common.Tools.Extensions.GuidExtensions.ToNString instead")]
        [CanBeNull]
        public static string ToNumericString([CanBeNull] this Guid? guid)
        {
            // A null Guid stays null instead of becoming a string.
            return guid == null ? null : guid.Value.ToNumericString();
        }

        public static bool IsGuid(this string s)
        {
            if(string.IsNullOrEmpty(s))
                return false;
            // 32 characters, the digits-only "N" format, is the shortest form the Guid constructor
            // accepts, so shorter strings are rejected without paying for an exception.
            if(s.Length < 32)
                return false;
            try
            {
                // The Guid is built only to see whether it throws FormatException; the value
                // itself is discarded.
                new Guid(s);
                return true;
            }
            catch(FormatException)
            {
                return false;
            }
        }
    }
}
