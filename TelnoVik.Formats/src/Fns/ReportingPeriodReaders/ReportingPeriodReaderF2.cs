/*
 * Reads the period of forms that state it directly, as a type flag plus begin and end dates in
 * dd.MM.yyyy. Read parses once per instance, caching the period and setting reportingPeriodCode
 * from the dates. GetYear goes through Read, so calling either one first fills the cache. Type
 * flags other than 1, 2 or 3 leave a cached null period and the code unchanged.
 */
using System;
using System.Globalization;
using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Fns.ReportingPeriodReaders
{
    public class ReportingPeriodReaderF2 : AbstractReportingPeriodReader
    {
        public override DatePeriod Read(IRequisitesReader reader, IClassificationSnapshot classificationSnapshot, int gfv)
        {
            // Once parsed, later calls return the cached period and ignore their reader, so each
            // instance serves one document.
            if(!isPeriodParsed)
            {
                var призПериодОтч = reader.Read("ПризПериодОтч");
                var periodType = ReportingPeriodTypeFromInt(призПериодОтч);
                switch(periodType)
                {
                case ReportingPeriodType.Monthly:
                case ReportingPeriodType.Quarterly:
                case ReportingPeriodType.Annual:
                    {
                        // A missing date, or one in another layout, makes ParseExact throw instead
                        // of giving a null period.
                        var начПериодОтч = ReadDate(reader, "НачПериодОтч");
                        var конПериодОтч = ReadDate(reader, "КонПериодОтч");
                        reportingPeriodCode = ConvertToReportingPeriodCode(призПериодОтч, начПериодОтч, конПериодОтч);
                        parsedPeriod = new DatePeriod(начПериодОтч, конПериодОтч);
                        break;
                    }
                }
                isPeriodParsed = true;
            }
            return parsedPeriod;
        }

        public override int? GetYear(IRequisitesReader reader, IClassificationSnapshot classificationSnapshot, int gfv)
        {
            var datePeriod = Read(reader, classificationSnapshot, gfv);
            return datePeriod != null ? (int?)datePeriod.Begin.Year : null;
        }

        /// <summary>
        /// Checks that the dates agree with the flag before assigning a code. A quarter from month
        /// 4 day 1 to month 6 day 30 passes, since begin plus three months minus a day equals end,
        /// and gives 20 + 6 / 3 = 22. Flag 1 compares only month numbers, and a year passes when it
        /// ends the day before its anniversary, giving 34.
        /// </summary>
        private static int ConvertToReportingPeriodCode(string призПериодОтч, DateTime начПериодОтч, DateTime конПериодОтч)
        {
            int periodType;
            if(!int.TryParse(призПериодОтч, out periodType))
                return 99; // неопределённый код периода (признак ошибки)
            switch(periodType)
            {
            case 1:
                return начПериодОтч.Month == конПериодОтч.Month ? начПериодОтч.Month : 99; // неопределённый код периода (признак ошибки)
            case 2:
                return начПериодОтч.AddMonths(3).AddDays(-1) == конПериодОтч ? 20 + конПериодОтч.Month / 3 : 99; // неопределённый код периода (признак ошибки)
            case 3:
                return начПериодОтч.AddYears(1).AddDays(-1) == конПериодОтч ? 34 : 99; // неопределённый код периода (признак ошибки)
            }
            return 99; // неопределённый код периода (признак ошибки)
        }

        private static DateTime ReadDate(IRequisitesReader reader, string requisiteName)
        {
            return DateTime.ParseExact(reader.Read(requisiteName), "dd.MM.yyyy", CultureInfo.InvariantCulture);
        }

        private static ReportingPeriodType ReportingPeriodTypeFromInt(string value)
        {
            int periodType;
            if(!int.TryParse(value, out periodType))
                return ReportingPeriodType.Undefined;
            switch(periodType)
            {
            case 1:
                return ReportingPeriodType.Monthly;
            case 2:
                return ReportingPeriodType.Quarterly;
            case 3:
                return ReportingPeriodType.Annual;
            }
            return ReportingPeriodType.Undefined;
        }

        private bool isPeriodParsed;
        private DatePeriod parsedPeriod;
    }
}
