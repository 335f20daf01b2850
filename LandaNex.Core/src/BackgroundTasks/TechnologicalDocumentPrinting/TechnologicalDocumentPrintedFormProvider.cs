/*
 * Picks the printed form to use for a document. Reports never get one, and any other document
 * yields its printed form only when it exists and its content type is Html; otherwise the result
 * is null.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public class TechnologicalDocumentPrintedFormProvider : ITechnologicalDocumentPrintedFormProvider
    {
        public IPrintedFormDocument FindPrintedFormFor([NotNull] IDocument document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));

            // Reports are excluded before the printed form is even read.
            if (document is IReport)
                return null;

            var printedForm = document.PrintedFormDocument;
            if (printedForm == null || printedForm.ContentType != ContentType.Html)
                return null;

            return printedForm;
        }
    }
}
