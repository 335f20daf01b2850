/*
 * Decides whether a document can be printed: it must have content, and its content type must be
 * either a displayable non-PDF type or PDF with the Acrobat reader installed.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.PDF;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class PrintPossibilityDetector : IPrintPossibilityDetector
    {
        public PrintPossibilityDetector(IAcrobatReader acrobatReader)
        {
            this.acrobatReader = acrobatReader;
        }

        public bool CanPrint(IDocument document, ContentType contentType)
        {
            return document.HasContent() && (CanPrintNonPDF(contentType) || CanPrintPDF(contentType));
        }

        private bool CanPrintNonPDF(ContentType contentType)
        {
            return contentType != ContentType.Pdf && contentType.CanDisplay();
        }

        private bool CanPrintPDF(ContentType contentType)
        {
            // PDF is excluded from the non-PDF check, so printing a PDF depends only on the reader
            // being installed, whatever CanDisplay reports.
            return contentType == ContentType.Pdf && acrobatReader.IsInstalled;
        }

        private readonly IAcrobatReader acrobatReader;
    }
}
