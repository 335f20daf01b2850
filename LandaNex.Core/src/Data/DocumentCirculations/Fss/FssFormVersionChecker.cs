/*
 * Accepts a form version only if it parses as an invariant-culture number and is not in the fixed
 * list of excluded versions.
 */
using System;
using System.Globalization;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss
{
    public class FssFormVersionChecker : IFssFormVersionChecker
    {
        public bool IsDcApiV2FormVersion(string formVersion)
        {
            double formVersionNumber;
            var isNumber = double.TryParse(formVersion, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out formVersionNumber);
            // Listed versions are compared as exact strings, so "0.3" returns false but "0.30"
            // returns true; null fails parsing and returns false.
            return isNumber && !notActualVersions.Contains(formVersion);
        }

        private static readonly string[] notActualVersions =
        {
            "0.1",
            "0.3",
            "0.4",
            "0.5",
        };
    }
}
