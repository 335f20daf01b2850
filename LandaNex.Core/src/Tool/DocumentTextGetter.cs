/*
 * Reads a document's content as text, either decoded directly or passed through the XML formatter.
 * GetText falls back to Encoding.Default when no encoding is given. FormatXmlSafely returns plain
 * text when formatting fails.
 */
using System;
using System.Text;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Formatters;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public class DocumentTextGetter : IDocumentTextGetter
    {
        public DocumentTextGetter([NotNull] IXmlFormatter xmlFormatter)
        {
            this.xmlFormatter = xmlFormatter ?? throw new ArgumentNullException("xmlFormatter");
        }

        public string GetText(IDocument document, Encoding encoding)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            encoding = encoding ?? Encoding.Default;
            using (var data = document.GetContentStream())
            {
                return data.DecodeString(encoding, true);
            }
        }

        public string FormatXmlSafely(IDocument document, Encoding encodingDefault)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            try
            {
                using (var data = document.GetContentStream())
                {
                    return xmlFormatter.Format(data);
                }
            }
            catch(FormatException)
            {
                // Opens a fresh stream, since the one handed to the formatter was disposed by the
                // using block and may have been partly read.
                return GetText(document, encodingDefault);
            }
        }

        private readonly IXmlFormatter xmlFormatter;
    }
}
