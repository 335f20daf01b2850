/*
 * Turns a stream into text. SelectiveFormatter tries its formatters in order, each from the
 * stream's start, and returns the first result that is not a FormatException. TextFormatter
 * decodes the whole stream with one fixed encoding.
 */
using System;
using System.IO;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Formatters
{
    public class SelectiveFormatter : ITextFormatter
    {
        private readonly ITextFormatter[] formatters;

        public SelectiveFormatter(params ITextFormatter[] formatters)
        {
            this.formatters = formatters;
        }

        public string Format(Stream content)
        {
            foreach(var formatter in formatters)
            {
                // Only FormatException moves on to the next formatter; any other exception escapes
                // at once.
                try
                {
                    // Rewinding undoes whatever a failed formatter consumed, so the stream must
                    // support seeking.
                    content.Seek(0, SeekOrigin.Begin);
                    return formatter.Format(content);
                }
                catch(FormatException)
                {
                }
            }
            // Reached when every formatter failed or none were supplied.
            throw new FormatException("Не найден подходящий способ форматирования данных.");
        }
    }

    public class TextFormatter : ITextFormatter
    {
        private readonly System.Text.Encoding encoding;

        public TextFormatter(System.Text.Encoding encoding)
        {
            this.encoding = encoding;
        }

        #region ITextFormatter Members
        public virtual string Format(Stream content)
        {
            return content.DecodeString(encoding, false);
        }
        #endregion
    }
}
