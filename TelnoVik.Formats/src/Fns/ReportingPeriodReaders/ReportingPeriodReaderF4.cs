/*
 * Reads the period for forms whose year and period code sit in attribute requisites, with date
 * requisites whose paths come from the classification format properties. Read tries a single
 * report date first, then an explicit begin and end pair, and finally the year with the period
 * code. It hands these dates and codes to the classification PeriodCodesHelper to build the
 * period. Subclasses change which requisites are read by overriding the two attribute-name
 * properties and GetYear.
 */
using System;
using System.Globalization;
using System.Linq;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.FormatsProperties;
using Kontur.FormsClassification.Tools;

namespace TelnoVik.Formats.Fns.ReportingPeriodReaders
{
    public class ReportingPeriodReaderF4 : AbstractReportingPeriodReader
    {
        /// <summary>
        /// Shared ru-RU culture, so the free-form date parses below read day-first dates the same
        /// way on any machine.
        /// </summary>
        protected static readonly CultureInfo CultureRu = new CultureInfo("ru-RU");

        protected virtual string YearAttributeName { get { return "ОписПерСвед@ГодПериодОтч"; } }

        protected virtual string PeriodCodeAttributeName { get { return "ОписПерСвед@ПериодОтч"; } }

        public override DatePeriod Read(IRequisitesReader reader, IClassificationSnapshot classificationSnapshot, int gfv)
        {
            var periodCodesHelper = classificationSnapshot.PeriodCodesHelper;
            var year = GetYear(reader, classificationSnapshot, gfv);
            // reportingYear keeps its construction-time value when no year is found.
            reportingYear = year ?? reportingYear;
            if(PeriodCodeAttributeName != null)
            {
                // Forms for which IdHelperCore.GetGF gives 104300 read the code from
                // Налог@ПериодОтч instead.
                var periodCodeString = reader.Read(IdHelperCore.GetGF(gfv) == 104300 ? "Налог@ПериодОтч" : PeriodCodeAttributeName);
                var periodDateString = reader.Read(GetDatePath(classificationSnapshot, gfv));
                var datePeriodBeginString = reader.Read(GetBeginPeriodPath(classificationSnapshot, gfv));
                var datePeriodEndString = reader.Read(GetEndPeriodPath(classificationSnapshot, gfv));

                // For this gfv the year and code come from ДатаСредСпЧисл and replace the values
                // read above; both become null when that date does not parse.
                if(gfv == 100501)
                {
                    GetYearAndPeriodSsch(reader, out year, out periodCodeString);
                    reportingYear = year ?? reportingYear;
                }

                DateTime periodDate;
                // A parsable single report date takes priority over every other source and leaves
                // reportingPeriodCode untouched.
                if(!string.IsNullOrEmpty(periodDateString) && DateTime.TryParseExact(periodDateString, "dd.MM.yyyy", DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out periodDate))
                {
                    var datePeriod = periodCodesHelper.BuildDatePeriod(gfv, periodDate);
                    return new DatePeriod(datePeriod);
                }
                DateTime datePeriodBegin;
                DateTime datePeriodEnd;
                if(!string.IsNullOrEmpty(datePeriodBeginString) && !string.IsNullOrEmpty(datePeriodEndString)
                   && DateTime.TryParseExact(datePeriodBeginString, "dd.MM.yyyy", DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out datePeriodBegin)
                   && DateTime.TryParseExact(datePeriodEndString, "dd.MM.yyyy", DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out datePeriodEnd))
                    return new DatePeriod(datePeriodBegin, datePeriodEnd);
                // With no code requisite, code 34 is stored and the helper gets a null code.
                // Without a year, this falls through to the final null.
                if(periodCodeString == null)
                {
                    reportingPeriodCode = 34;
                    if(year != null)
                    {
                        var datePeriod = periodCodesHelper.BuildDatePeriod(gfv, year.Value, null);
                        return new DatePeriod(datePeriod);
                    }
                }
                else
                {
                    // A one-character code such as 5 is rejected with null. A two-character
                    // non-number stores code 0 and still reaches the helper.
                    if(periodCodeString.Length < 2)
                        return null;

                    int periodCode;
                    reportingPeriodCode = int.TryParse(periodCodeString, out periodCode) ? periodCode : 0;
                }
            }
            return year == null ? null : new DatePeriod(periodCodesHelper.BuildDatePeriod(gfv, year.Value, reportingPeriodCode));
        }

        protected string GetDatePath(IClassificationSnapshot classificationSnapshot, int gfv)
        {
            return GetAttributePropertyPath(classificationSnapshot.FormatProperties.GetPropertyPath(gfv, PropertyEnum.Date));
        }

        protected string GetBeginPeriodPath(IClassificationSnapshot classificationSnapshot, int gfv)
        {
            return GetAttributePropertyPath(classificationSnapshot.FormatProperties.GetPropertyPath(gfv, "beginDate"));
        }

        protected string GetEndPeriodPath(IClassificationSnapshot classificationSnapshot, int gfv)
        {
            return GetAttributePropertyPath(classificationSnapshot.FormatProperties.GetPropertyPath(gfv, "endDate"));
        }

        private string GetAttributePropertyPath(string fullAttributePath)
        {
            return ((fullAttributePath ?? string.Empty).Split(new[] {'/'}).LastOrDefault() ?? string.Empty).TrimStart('@');
        }

        public override int? GetYear(IRequisitesReader reader, IClassificationSnapshot classificationSnapshot, int gfv)
        {
            // A year requisite that is present but not numeric gives null without trying the
            // fallback date.
            var yearString = reader.Read(YearAttributeName);
            if(!string.IsNullOrEmpty(yearString))
            {
                int year;
                return !int.TryParse(yearString, out year) ? (int?)null : year;
            }
            var dateString = reader.Read("УведПравОсв@ДатаНачОсв");
            if(!string.IsNullOrEmpty(dateString))
            {
                DateTime date;
                return !DateTime.TryParse(dateString, CultureRu, DateTimeStyles.None, out date) ? (int?)null : date.Year;
            }
            return null;
        }

        /// <summary>
        /// Derives the year and a two-digit code from ДатаСредСпЧисл. Month 1 gives the previous
        /// year and no code, which Read then treats as code 34; month 4 gives code 03 in the same
        /// year.
        /// </summary>
        private static void GetYearAndPeriodSsch(IRequisitesReader reader, out int? year, out string period)
        {
            year = null;
            period = null;

            string cellContent = reader.Read("ДатаСредСпЧисл");
            DateTime date;
            // The Year check rejects a parsed value in year 1, the year of DateTime.MinValue.
            if(DateTime.TryParse(cellContent, CultureRu, DateTimeStyles.None, out date) && date.Year != 1) // Пробуем читать реквизит как дату
            {
                if(date.Month == 1)
                    year = date.Year - 1;
                else
                {
                    period = (date.Month - 1).ToString("00");
                    year = date.Year;
                }
            }
        }
    }
}
