/*
 * Decode drops everything up to the colon after "urn:"; Encode prepends a prefix unless the value
 * already starts with "urn:", ignoring case.
 */
using System;

namespace KE.API.Tools
{
    public class LandaNexUrnDecoder : IKELiteUrnDecoder
    {
        public string Decode(string urn)
        {
            if(urn == null || !urn.StartsWith(urnScheme, StringComparison.OrdinalIgnoreCase))
                return urn;
            // E.g. "urn:uuid:abc" gives "abc", while "urn:x" has no second colon and stays whole.
            var valueStart = urn.IndexOf(':', urnScheme.Length);
            return valueStart < 0 ? urn : urn.Substring(valueStart + 1);
        }

        public string Encode(string value, string prefix)
        {
            if(value == null || prefix == null || value.StartsWith(urnScheme, StringComparison.OrdinalIgnoreCase))
                return value;
            return prefix + value;
        }

        private const string urnScheme = "urn:";
    }
}
