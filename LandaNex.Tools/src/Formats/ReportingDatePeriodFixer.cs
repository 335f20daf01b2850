/*
 * Removes the reporting period from FnsDocument and StatDocument instances whose period begins
 * before DateTimeExtensions.MinimalDbDateTime; documents of other types pass through unchanged.
 */
using System;
using TelnoVik.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
    public class ReportingDatePeriodFixer : IDocumentFixer
    {
        public void Fix(TelnoVik.Formats.IDocument document)
        {
            if (document == null)
                throw new ArgumentNullException("document");

            // The two type checks run independently, and a document matching neither is left as it
            // is.
            if (document is TelnoVik.Formats.Fns.FnsDocument)
                Fix((TelnoVik.Formats.Fns.FnsDocument)document);

            if (document is TelnoVik.Formats.Stat.StatDocument)
                Fix((TelnoVik.Formats.Stat.StatDocument)document);
        }

        private void Fix(TelnoVik.Formats.Fns.FnsDocument document)
        {
            if (NeedToBeFixed(document.ReportingPeriod))
            {
                document.ReportingPeriod = null;
            }
        }

        private void Fix(TelnoVik.Formats.Stat.StatDocument document)
        {
            if (NeedToBeFixed(document.ReportingPeriod))
            {
                document.ReportingPeriod = null;
            }
        }

        /// <summary>
        /// A null period needs no fix. Otherwise only Begin is compared and End is ignored, so a
        /// period starting one day before the minimum is cleared even if it ends after it.
        /// </summary>
        private bool NeedToBeFixed(DatePeriod datePeriod)
        {
            if (datePeriod == null)
                return false;
            return datePeriod.Begin < DateTimeExtensions.MinimalDbDateTime;
        }
    }
}
