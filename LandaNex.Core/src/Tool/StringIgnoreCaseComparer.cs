/*
 * Case-insensitive string equality comparer; hashing the invariant lower-case form gives strings
 * that differ only in case the same hash code.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    internal class StringIgnoreCaseComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            return x.EqualsIgnoreCase(y);
        }

        public int GetHashCode(string s)
        {
            return s.ToLowerInvariant().GetHashCode();
        }
    }
}
