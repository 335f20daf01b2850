/*
 * Base for readers that turn a form's requisites into a reporting date period and keep the last
 * period code and year they derived. Subclasses implement Read and GetYear against an
 * IRequisitesReader and set the protected reportingPeriodCode along the way. Some then call
 * PeriodCodeToDatePeriod, which maps that numeric code through CreateDatePeriodFrom to a begin
 * date and an inclusive end date. ReportingPeriodCode is only meaningful after Read, since before
 * that it holds its initial value.
 */
using System;
using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Fns.ReportingPeriodReaders
{
    public abstract class AbstractReportingPeriodReader
    {
        /// <summary>
        /// Exposes the code a subclass stored during Read; until a Read sets it, it is the initial
        /// 99.
        /// </summary>
        public int ReportingPeriodCode { get { return reportingPeriodCode; } }

        /// <summary>
        /// Holds the current year from construction unless a subclass stores a year it read;
        /// ReportingPeriodReaderF4.Read replaces it whenever it finds one.
        /// </summary>
        public int ReportingYear { get { return reportingYear; } }

        protected AbstractReportingPeriodReader()
        {
        }

        /// <summary>
        /// Most readers return null when the requisites give no usable period;
        /// ReportingPeriodReaderIon returns an unbounded period instead.
        /// </summary>
        public abstract DatePeriod Read(IRequisitesReader reader, IClassificationSnapshot classificationSnapshot, int gfv);

        public abstract int? GetYear(IRequisitesReader reader, IClassificationSnapshot classificationSnapshot, int gfv);

        /// <summary>
        /// Maps reportingPeriodCode to a period in year by arithmetic on code ranges. For example,
        /// 23 gives quarter 23 − 20 = 3, 26 gives quarter 26 − 24 = 2, 17 gives growing quarter 17
        /// − 15 = 2 (month 1 through month 6), and 60 gives month 60 − 56 = 4. Codes 20 and 99, and
        /// any unlisted code, return null.
        /// </summary>
        protected DatePeriod PeriodCodeToDatePeriod(int year)
        {
            switch(reportingPeriodCode)
            {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
                return CreateDatePeriodFrom(year, ReportingPeriodType.Monthly, reportingPeriodCode);
            case 13:
                return CreateDatePeriodFrom(year, ReportingPeriodType.Quarterly, 1);
            case 17:
            case 18:
                return CreateDatePeriodFrom(year, ReportingPeriodType.GrowingQuarterly, reportingPeriodCode - 15);
            case 20:
                return null;
            case 21:
            case 22:
            case 23:
            case 24:
                return CreateDatePeriodFrom(year, ReportingPeriodType.Quarterly, reportingPeriodCode - 20);
            case 25:
            case 26:
            case 27:
            case 28:
                return CreateDatePeriodFrom(year, ReportingPeriodType.Quarterly, reportingPeriodCode - 24);
            // Codes from different ranges can name the same period, so 14 and 31 both give the
            // first half year.
            case 14:
            case 31:
                return CreateDatePeriodFrom(year, ReportingPeriodType.Semiannual, 1);
            case 15:
            case 33:
                return CreateDatePeriodFrom(year, ReportingPeriodType.NineMonths);
            case 16:
            case 34:
            case 50:
            case 95:
            case 96:
                return CreateDatePeriodFrom(year, ReportingPeriodType.Annual);
            case 35:
            case 36:
            case 37:
            case 38:
            case 39:
            case 40:
            case 41:
            case 42:
            case 43:
            case 44:
            case 45:
                return CreateDatePeriodFrom(year, ReportingPeriodType.Monthly, reportingPeriodCode - 34);
            case 46:
                return CreateDatePeriodFrom(year, ReportingPeriodType.GrowingMonthly, 12);
            case 47:
            case 48:
                return CreateDatePeriodFrom(year, ReportingPeriodType.GrowingQuarterly, reportingPeriodCode - 45);
            case 51:
            case 52:
            case 53:
                return CreateDatePeriodFrom(year, ReportingPeriodType.GrowingQuarterly, reportingPeriodCode - 50);
            case 54:
            case 55:
            case 56:
                return CreateDatePeriodFrom(year, ReportingPeriodType.Quarterly, reportingPeriodCode - 52);
            case 57:
            case 58:
            case 59:
            case 60:
            case 61:
            case 62:
            case 63:
            case 64:
            case 65:
            case 66:
            case 67:
                return CreateDatePeriodFrom(year, ReportingPeriodType.Monthly, reportingPeriodCode - 56);
            // 68 − 56 = 12, so this is the whole year as growing months, the same period as code
            // 46.
            case 68:
                return CreateDatePeriodFrom(year, ReportingPeriodType.GrowingMonthly, reportingPeriodCode - 56);
            case 71:
            case 72:
            case 73:
            case 74:
            case 75:
            case 76:
            case 77:
            case 78:
            case 79:
            case 80:
            case 81:
            case 82:
                return CreateDatePeriodFrom(year, ReportingPeriodType.Monthly, reportingPeriodCode - 70);
            case 90:
                return CreateDatePeriodFrom(year, ReportingPeriodType.Annual);
            case 91:
            case 92:
            case 93:
            case 94:
                return CreateDatePeriodFrom(year, ReportingPeriodType.GrowingQuarterly, reportingPeriodCode - 90);
            case 99:
                return null;
            default:
                return null;
            }
        }

        /// <summary>
        /// Passes period number 1, which the Annual and NineMonths branches ignore.
        /// </summary>
        protected static DatePeriod CreateDatePeriodFrom(int year, ReportingPeriodType reportingPeriodType)
        {
            return CreateDatePeriodFrom(year, reportingPeriodType, 1);
        }

        /// <summary>
        /// Computes begin and an exclusive end, then returns the day before end so that the period
        /// is inclusive. For example, Quarterly number 2 begins in month 3 × (2 − 1) + 1 = 4 on day
        /// 1, its end is three months later in month 7, and the returned end is the last day of
        /// month 6.
        /// </summary>
        protected static DatePeriod CreateDatePeriodFrom(int year, ReportingPeriodType reportingPeriodType, int periodNumber)
        {
            DateTime begin;
            DateTime end;
            // A periodNumber that puts the month outside 1–12 makes the DateTime constructor throw
            // ArgumentOutOfRangeException rather than return null.
            switch(reportingPeriodType)
            {
            case ReportingPeriodType.Annual:
                begin = new DateTime(year, 1, 1);
                end = new DateTime(year + 1, 1, 1);
                break;
            case ReportingPeriodType.NineMonths:
                begin = new DateTime(year, 1, 1);
                end = begin.AddMonths(9);
                break;
            case ReportingPeriodType.Semiannual:
                begin = new DateTime(year, 6 * (periodNumber - 1) + 1, 1);
                end = begin.AddMonths(6);
                break;
            case ReportingPeriodType.Quarterly:
                begin = new DateTime(year, 3 * (periodNumber - 1) + 1, 1);
                end = begin.AddMonths(3);
                break;
            case ReportingPeriodType.Monthly:
                begin = new DateTime(year, periodNumber, 1);
                end = begin.AddMonths(1);
                break;
            case ReportingPeriodType.GrowingMonthly:
                begin = new DateTime(year, 1, 1);
                // Growing types always start in month 1 and run periodNumber months here, or
                // periodNumber quarters in the next case.
                end = begin.AddMonths(periodNumber);
                break;
            case ReportingPeriodType.GrowingQuarterly:
                begin = new DateTime(year, 1, 1);
                end = begin.AddMonths(periodNumber * 3);
                break;
            default:
                return null;
            }
            return new DatePeriod(begin, end.AddDays(-1));
        }

        protected int reportingPeriodCode = 99; // Примечание: 99 означает неопределённый код периода (признак ошибки)

        /// <summary>
        /// Taken from the local clock when the instance is built, so a long-lived instance keeps
        /// the year it was created in.
        /// </summary>
        protected int reportingYear = DateTime.Now.Year;
    }
}
