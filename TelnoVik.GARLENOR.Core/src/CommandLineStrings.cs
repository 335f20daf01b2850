/*
 * Quotes and unquotes command-line arguments with backslash-and-quote rules. EscapeStrings joins
 * the escaped arguments with spaces, and UnescapeStrings splits such a line back into arguments.
 * Splitting and single-string parsing share one private parser that advances a position passed by
 * reference, so the splitter can resume right after each field. The UnescapeOptions flags decide
 * whether unbalanced quotes are an error, whether parsing stops at the first unquoted blank, and
 * whether repeated blanks separate empty fields.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Core
{
    public class CommandLineStrings
    {
        public static string EscapeString(string str)
        {
            // Quoting is added only when the string is empty or holds a space or tab; other strings pass
            // through with just backslash escaping.
            bool containsBlanks = str.Length == 0 || str.IndexOf(' ') != -1 || str.IndexOf('\t') != -1;
            var sb = new System.Text.StringBuilder();

            if (containsBlanks)
                sb.Append('"');
            // Backslashes are counted and written only once the next character shows whether they
            // precede a quote.
            int consecutiveBackslashes = 0;

            for (int i = 0; i < str.Length; i++)
            {
                if(str[i] == '\\')
                    consecutiveBackslashes++;
                else
                {
                    // A quote preceded by n backslashes is written as 2n+1 backslashes and the
                    // quote, so every backslash and the quote read back literally. A bare quote
                    // becomes backslash-quote, and backslash-quote becomes three backslashes and
                    // the quote.
                    if(str[i] == '"')
                        sb.Append('\\', consecutiveBackslashes*2 + 1);
                    else
                        sb.Append('\\', consecutiveBackslashes);
                    sb.Append(str[i]);
                    consecutiveBackslashes = 0;
                }
            }
            // Trailing backslashes are doubled only when a closing quote follows, so that quote is
            // not read as escaped. For example, a path with a space and one trailing backslash
            // ends with two backslashes before the quote.
            if(containsBlanks)
                sb.Append('\\', consecutiveBackslashes*2);
            else
                sb.Append('\\', consecutiveBackslashes);

            if (containsBlanks)
                sb.Append('"');

            return sb.ToString();
        }

        public static string EscapeStrings([NotNull] string[] strings)
        {
            var escapedStrings = new List<string>();
            foreach (string str in strings)
                escapedStrings.Add(EscapeString(str));
            return string.Join(" ", escapedStrings.ToArray());
        }

        public static string UnescapeString(string str, UnescapeOptions unescapeOptions)
        {
            int position = 0;
            return UnescapeString(str, unescapeOptions, ref position);
        }

        [NotNull]
        public static string[] UnescapeStrings(string escapedStrings, UnescapeOptions unescapeOptions)
        {
            // IgnoreAfterFirstSpace is always added below so that blanks end each field, so
            // callers may not pass it themselves.
            if((unescapeOptions & UnescapeOptions.IgnoreAfterFirstSpace) != 0)
                throw new System.ArgumentException("При разборе нескольких строк пробельные символы считаются разделителями, их нельзя игнорировать", "unescapeOptions");

            int position = 0;
            var result = new List<string>();
            for(;;)
            {
                result.Add(UnescapeString(escapedStrings, UnescapeOptions.IgnoreAfterFirstSpace | unescapeOptions, ref position));
                if(position == escapedStrings.Length)
                    break;
                // By default a run of blanks counts as one separator, so "a  b" gives [a, b]. With
                // AdjacentSeparatorsRepresentMultipleFields only one blank is skipped. The next
                // parse then stops at once on the second blank, and the result is [a, "", b].
                if((unescapeOptions & UnescapeOptions.AdjacentSeparatorsRepresentMultipleFields) == 0)
                {
                    while(position != escapedStrings.Length && IsDelimiter(escapedStrings[position]))
                        position++;
                }
                else
                {
                    if(IsDelimiter(escapedStrings[position]))
                        position++;
                }
                // A separator at the very end adds one more empty field, so "a " gives [a, ""].
                // Empty input gives a single empty string.
                if(position == escapedStrings.Length)
                {
                    result.Add(string.Empty);
                    break;
                }
            }
            return result.ToArray();
        }

        private static bool IsDelimiter(char currentChar)
        {
            return currentChar == ' ' || currentChar == '\t';
        }

        /// <summary>
        /// Parses from position and leaves it either at the end of input or on the unquoted blank
        /// that ended the field. Quoted and unquoted runs next to each other join into one field.
        /// </summary>
        private static string UnescapeString(string str, UnescapeOptions unescapeOptions, ref int position)
        {
            var sb = new System.Text.StringBuilder();
            bool inQuotes = false;
            int consecutiveBackslashes = 0;
            for(; position < str.Length; position++)
            {
                char currentChar = str[position];
                if(currentChar == '\\') ++consecutiveBackslashes;
                else
                {
                    if(currentChar == '"')
                    {
                        if(consecutiveBackslashes != 0)
                        {
                            // Before a quote, 2k backslashes become k backslashes and the quote
                            // toggles quoting. An odd count, 2k+1, becomes k backslashes followed
                            // by a literal quote.
                            if(consecutiveBackslashes%2 == 0)
                            {
                                sb.Append('\\', consecutiveBackslashes/2);
                                inQuotes = !inQuotes;
                            }
                            else
                                sb.Append('\\', consecutiveBackslashes/2).Append('"');
                        }
                        else
                            inQuotes = !inQuotes;
                    }
                    else
                    {
                        if((currentChar == ' ' || currentChar == '\t') && !inQuotes && (unescapeOptions & UnescapeOptions.IgnoreAfterFirstSpace) != 0)
                            break;
                        // Backslashes that are not followed by a quote are kept exactly as
                        // written.
                        sb.Append('\\', consecutiveBackslashes).Append(currentChar);
                    }
                    consecutiveBackslashes = 0;
                }
            }

            sb.Append('\\', consecutiveBackslashes);

            // A quote still open at the end throws only when CheckQuotationParity is set.
            // Otherwise the text after that quote is kept as quoted content.
            if((unescapeOptions & UnescapeOptions.CheckQuotationParity) != 0 && inQuotes)
                throw new System.ArgumentException("Указанная строка содержит нечётное число открывающих/закрывающих кавычек", "str");

            return sb.ToString();
        }
    }

    [System.Flags]
    public enum UnescapeOptions
    {
        None = 0,
        CheckQuotationParity = 1,
        IgnoreAfterFirstSpace = 2,
        AdjacentSeparatorsRepresentMultipleFields = 4
    }
}
