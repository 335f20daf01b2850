/*
 * Turns C# identifiers into JSON names: camel case lowers only the first letter, and the delimited
 * styles lower every capital and insert a separator before a capital that follows a non-capital.
 */
using System;
using System.Text;

namespace Kontur.Api.Formatters
{
    public static class NamingStyles
    {
        public static string CamelCase(string value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));

            if (value.Length > 0 && char.IsUpper(value[0]))
                value = char.ToLower(value[0]) + value.Substring(1);

            return value;
        }

        public static string Dashed(string value)
            => Delimitied(value, '-');

        public static string Underscore(string value)
            => Delimitied(value, '_');

        private static string Delimitied(string value, char separator)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));

            if (value.Length == 0)
                return value;

            // Starting as true keeps a leading capital from getting a separator; runs of capitals
            // stay joined and digits count as non-capitals, so HTTPServer becomes "httpserver",
            // userId becomes "user-id" and Item2Name becomes "item2-name".
            var isPreviousUpper = true;
            var result = new StringBuilder(value.Length + 3);
            for (var i = 0; i < value.Length; i++)
            {
                var symbol = value[i];

                if (char.IsUpper(symbol))
                {
                    symbol = char.ToLower(symbol);
                    if (!isPreviousUpper)
                        result.Append(separator);
                    isPreviousUpper = true;
                }
                else
                {
                    isPreviousUpper = false;
                }

                result.Append(symbol);
            }

            return result.ToString();
        }
    }
}
