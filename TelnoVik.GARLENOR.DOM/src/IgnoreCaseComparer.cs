/*
 * Compares strings ignoring case; the hash lower-cases first so that, for example, "Io" and "io"
 * hash alike. A null first argument or null hash input throws.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.DOM
{
    internal class IgnoreCaseComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            return x.Equals(y, System.StringComparison.OrdinalIgnoreCase);
        }

        public int GetHashCode(string obj)
        {
            return obj.ToLower().GetHashCode();
        }
    }
}
