/*
 * Parses a floating-point string by trying a comma decimal separator first and then a dot, and
 * throws FormatException if neither form parses.
 */
using System;
using System.Globalization;
using JetBrains.Annotations;

namespace Kontur.FormsClassification.Core.Tools.Sizes
{
    internal static class DoubleParser
    {
        public static double ParseDouble([NotNull] string input)
        {
            double value;
            if (double.TryParse(input, NumberStyles.Float, new NumberFormatInfo {NumberDecimalSeparator = ","}, out value))
                return value;
            // Reached when the comma form fails, as with "1.5", which parses here as 1.5.
            if (double.TryParse(input, NumberStyles.Float, new NumberFormatInfo {NumberDecimalSeparator = "."}, out value))
                return value;
            throw new FormatException("Error in parsing string " + input + " to Double.");
        }
    }
}
