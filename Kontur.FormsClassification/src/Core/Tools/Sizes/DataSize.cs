/*
 * Parses human-written sizes into a byte count. A regex splits the number from the unit, and the
 * unit, lowercased, selects a multiplier.
 */
using System;
using System.Text.RegularExpressions;
using JetBrains.Annotations;

namespace Kontur.FormsClassification.Core.Tools.Sizes
{
    /// <summary>
    /// A size in bytes read from text such as "512", "100 KB", "1,5 Mb" or "2 ГБ" (binary units,
    /// see <see cref="DataSizeConstants"/>).
    /// </summary>
    internal struct DataSize
    {
        /// <summary>
        /// The pattern allows spaces around and between the parts, digits with an optional fraction
        /// after '.' or ',', and a unit of Latin or Cyrillic letters, possibly empty. Signs,
        /// exponents and digits inside the unit are rejected.
        /// </summary>
        private static readonly Regex sizeRegex = new Regex(@"^\s*(?<value>[0-9]+(?:[.,][0-9]+)?)\s*(?<unit>[a-zA-Zа-яА-Я]*)\s*$");

        public DataSize(long bytes)
        {
            Bytes = bytes;
        }

        public long Bytes { get; }

        public static bool TryParse([CanBeNull] string input, out DataSize size)
        {
            size = default(DataSize);
            // Null input is matched as an empty string, and that always fails, because at least
            // one digit is required.
            var match = sizeRegex.Match(input ?? string.Empty);
            if (!match.Success)
                return false;
            // Lowercasing makes units case-insensitive for both alphabets. For example, "2 ГБ"
            // gives unit "гб", which maps to Gigabyte. "5 KiB" gives "kib", which has no case, so
            // parsing fails and size stays default.
            var multiplier = GetMultiplier(match.Groups["unit"].Value.ToLowerInvariant());
            if (multiplier == null)
                return false;
            // The value text goes to DoubleParser.ParseDouble, is multiplied, and is rounded to
            // the nearest whole byte. For example, "100 KB" becomes 100 × Kilobyte.
            size = new DataSize((long) Math.Round(DoubleParser.ParseDouble(match.Groups["value"].Value) * multiplier.Value));
            return true;
        }

        private static long? GetMultiplier(string unit)
        {
            switch (unit)
            {
                case "": case "b": case "б": return 1;
                case "k": case "kb": case "кб": return DataSizeConstants.Kilobyte;
                case "m": case "mb": case "мб": return DataSizeConstants.Megabyte;
                case "g": case "gb": case "гб": return DataSizeConstants.Gigabyte;
                case "t": case "tb": case "тб": return DataSizeConstants.Terabyte;
                case "p": case "pb": case "пб": return DataSizeConstants.Petabyte;
                default: return null;
            }
        }
    }
}
