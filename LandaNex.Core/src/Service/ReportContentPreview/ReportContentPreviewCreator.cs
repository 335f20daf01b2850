/*
 * Produces a text preview of a document's content, keyed by the document id. The content stream is
 * handed to a SelectiveFormatter built from an XML formatter and a text formatter that decodes
 * with the given encoding. The one-argument overload uses RussianEncodings.Enc866 as the encoding.
 */
using System;
using System.Text;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Formatters;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.ReportContentPreview
{
    public class ReportContentPreviewCreator: IReportContentPreviewCreator
    {
        public IReportContentPreview Create(IDocument document)
        {
            return Create(document, RussianEncodings.Enc866);
        }

        /// <summary>
        /// Both arguments are checked before the stream is opened, so a null argument never leaves
        /// an open content stream.
        /// </summary>
        public IReportContentPreview Create(IDocument document, Encoding encoding)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            if (encoding == null)
                throw new ArgumentNullException("encoding");
            return new TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport.ReportContentPreview(document.Id, GetPreview(document, encoding));
        }

        private string GetPreview(IDocument document, Encoding encoding)
        {
            // The formatters are passed in the order XML first, then text with the caller's
            // encoding. A new formatter set is built for each call.
            var formatter = new SelectiveFormatter(new ITextFormatter[] {new XmlFormatter(), new TextFormatter(encoding)});
            // The using block disposes the content stream once Format returns or throws.
            using (var documentContentStream = document.GetContentStream())
            {
                return formatter.Format(documentContentStream);
            }
        }
    }
}
