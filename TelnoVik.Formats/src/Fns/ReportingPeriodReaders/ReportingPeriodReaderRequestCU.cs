/*
 * Reads a request's reporting period and year from its ДатаПрин requisite, written as dd.MM.yyyy.
 * GetDate parses only once per instance and caches the date, together with the month and year in
 * inherited fields. Read and GetYear share that cache, so after the first call a different reader
 * has no effect.
 */
namespace TelnoVik.Formats.Fns.ReportingPeriodReaders
{
    using System;
    using System.Globalization;
    using Kontur.FormsClassification.Core;
    using Kontur.FormsClassification.FormatsProperties;

    public class ReportingPeriodReaderRequestCU : AbstractReportingPeriodReader
    {
        public override DatePeriod Read(IRequisitesReader reader, IClassificationSnapshot classificationSnapshot, int gfv)
        {
            var helper = classificationSnapshot.PeriodCodesHelper;
            GetDate(reader);
            if (date.HasValue)
            {
                // The helper builds the period for gfv from the parsed date. Read returns null
                // when the date did not parse.
                var periodDate = helper.BuildDatePeriod(gfv, date.Value);
                return new DatePeriod(periodDate);
            }
            return null;
        }

        public override int? GetYear(IRequisitesReader reader, IClassificationSnapshot classificationSnapshot, int gfv)
        {
            GetDate(reader);
            // Returns the inherited cached year, which is left unset when parsing failed.
            return reportingYear;
        }

        private void GetDate(IRequisitesReader reader)
        {
            if (parsed) return;
            DateTime dateValue;
            // Exact pattern with the current culture's format info. A failure leaves date null but
            // still sets parsed, so the parse is not retried.
            if (DateTime.TryParseExact(reader.Read("ДатаПрин"), "dd.MM.yyyy", DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out dateValue))
            {
                date = dateValue;
                reportingPeriodCode = dateValue.Month;
                reportingYear = dateValue.Year;
            }
            parsed = true;
        }

        private DateTime? date;
        private bool parsed;
    }
}
