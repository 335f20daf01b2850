using System;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    /// <summary>
    /// Reporting period of a pension fund document, as its first and last day.
    /// </summary>
    [Serializable]
    public class ReportingPeriod
    {
        public ReportingPeriod(DateTime begin, DateTime end)
        {
            Begin = begin;
            End = end;
        }

        public DateTime Begin { get; private set; }
        public DateTime End { get; private set; }

        /// <summary>
        /// Code of the РСВ-2 and РВ-3 forms: 3, 6 and 9 months or 0 for the whole year, each counted
        /// from 1 January. An unknown code or year gives null.
        /// </summary>
        public static ReportingPeriod CreateEdpfr(int reportingPeriodCode, int year)
        {
            return CreateFromYearBeginning(reportingPeriodCode, year);
        }

        /// <summary>
        /// Code of the ОДВ-1 style forms, counted as in CreateEdpfr.
        /// </summary>
        public static ReportingPeriod CreateOdv1(int reportingPeriodCode, int year)
        {
            return CreateFromYearBeginning(reportingPeriodCode, year);
        }

        /// <summary>
        /// One calendar month, e.g. 2 and 2017 give 01.02.2017–28.02.2017. An unknown month or year
        /// gives null.
        /// </summary>
        public static ReportingPeriod CreateMonth(int month, int year)
        {
            if (!IsYear(year) || month < 1 || month > 12)
                return null;
            return new ReportingPeriod(new DateTime(year, month, 1), new DateTime(year, month, DateTime.DaysInMonth(year, month)));
        }

        public override string ToString()
        {
            return Begin.ToString("dd.MM.yyyy") + " - " + End.ToString("dd.MM.yyyy");
        }

        private static ReportingPeriod CreateFromYearBeginning(int reportingPeriodCode, int year)
        {
            if (!IsYear(year))
                return null;
            var months = reportingPeriodCode == 0 ? 12 : reportingPeriodCode;
            if (months != 3 && months != 6 && months != 9 && months != 12)
                return null;
            return new ReportingPeriod(new DateTime(year, 1, 1), new DateTime(year, months, DateTime.DaysInMonth(year, months)));
        }

        private static bool IsYear(int year)
        {
            return year >= 1 && year <= 9999;
        }
    }
}
