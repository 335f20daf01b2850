/*
 * Reads a document's text as HTML and honours a charset declared in a meta tag. The text is first
 * decoded as Windows-1251. If a meta charset is found and maps to a different supported encoding,
 * the document is decoded again with that encoding.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Html
{
    public class HtmlTextGetter : IHtmlTextGetter
    {
        /// <summary>
        /// Captures the charset value that follows "meta" and "charset=", skipping optional quotes.
        /// The value stops at a quote, whitespace, slash or &gt;. For example, &lt;meta
        /// charset="utf-8"&gt; captures utf-8.
        /// </summary>
        private static readonly Regex htmlEncodingRegex = new Regex(@"(meta.+?charset\s*=\s*(""|')?\s*(?<encoding>[^(""|'|\s|/|>)]+)\s*(""|'|/|>)?)");

        public string Get([NotNull] IDocument document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            // ASCII bytes decode the same under 1251, so the ASCII meta tag can be found before
            // the real encoding is known.
            string text = document.GetText(RussianEncodings.Enc1251);
            var match = htmlEncodingRegex.Match(text);
            if(!match.Success)
                return text;
            Encoding encoding = GetEncoding(match.Groups["encoding"]?.Value);
            // Skips a second decode when the declared encoding is 1251 anyway.
            if(Equals(RussianEncodings.Enc1251, encoding))
                return text;
            return document.GetText(encoding);
        }

        /// <summary>
        /// Maps the captured name. An empty or unrecognised name gives 1251. utf8 or utf-8 gives
        /// UTF-8. A name ending in 1251 (such as windows-1251) gives 1251, and one ending in 866
        /// (such as cp866) gives 866. Case is ignored, so koi8-r falls back to 1251.
        /// </summary>
        private Encoding GetEncoding(string encoding)
        {
            if(string.IsNullOrEmpty(encoding))
            {
                return RussianEncodings.Enc1251;
            }
            encoding = encoding.Trim();
            if(encoding.EqualsIgnoreCase("utf8") ||
               encoding.EqualsIgnoreCase("utf-8"))
            {
                return Encoding.UTF8;
            }
            if(encoding.EndsWithIgnoreCase("1251"))
            {
                return RussianEncodings.Enc1251;
            }
            if(encoding.EndsWithIgnoreCase("866"))
            {
                return RussianEncodings.Enc866;
            }
            return RussianEncodings.Enc1251;
        }
    }
}
