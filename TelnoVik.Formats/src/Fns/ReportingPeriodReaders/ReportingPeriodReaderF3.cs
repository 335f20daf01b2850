/*
 * Reads the period from a type flag, a period number and a year requisite, maps them to a
 * reporting period code and lets PeriodCodeToDatePeriod build the dates. Nothing is cached, so
 * each Read rereads the requisites and resets reportingPeriodCode.
 */
using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Fns.ReportingPeriodReaders
{
    public class ReportingPeriodReaderF3 : AbstractReportingPeriodReader
    {
        public override DatePeriod Read(IRequisitesReader reader, IClassificationSnapshot classificationSnapshot, int gfv)
        {
            var призПериодОтч = reader.Read("ПризПериодОтч");
            // A missing or non-numeric year becomes 0, which also turns off the yearly-form
            // fallback below.
            var year = GetYear(reader, classificationSnapshot, gfv) ?? 0;
            var номерПериодОтч = reader.Read("НомерПериодОтч");
            int periodNumber;
            // A missing period number counts as 1, so flag 3 alone means the first quarter.
            if(!int.TryParse(номерПериодОтч, out periodNumber))
                periodNumber = 1;
            reportingPeriodCode = ConvertToReportingPeriodCode(призПериодОтч, periodNumber);
            if(reportingPeriodCode == 99 && year > 0) // неопределённый код периода
            {
                // When the flag gives no code, forms whose title description is marked yearly
                // still get the whole year, while reportingPeriodCode stays 99.
                var classificationAdapterForGfv = classificationSnapshot.TitleResolver.GetFormTitleDescription(gfv);
                if(classificationAdapterForGfv.IsYearly)
                    return CreateDatePeriodFrom(year, ReportingPeriodType.Annual);
            }
            return PeriodCodeToDatePeriod(year);
        }

        public override int? GetYear(IRequisitesReader reader, IClassificationSnapshot classificationSnapshot, int gfv)
        {
            var годПериодОтч = reader.Read("ГодПериодОтч");
            int year;
            return int.TryParse(годПериодОтч, out year) ? year : (int?)null;
        }

        /// <summary>
        /// Flag 3 with number 2 gives 22. Flags 6, 9 and 0 ignore the number and give 31, 33 and
        /// 34, which PeriodCodeToDatePeriod maps to half year, nine months and full year.
        /// </summary>
        private static int ConvertToReportingPeriodCode(string призПериодОтч, int periodNumber)
        {
            int periodType;
            if(!int.TryParse(призПериодОтч, out periodType))
                return 99; // неопределённый код периода (признак ошибки)
            switch(periodType)
            {
            case 1:
                return 0 < periodNumber && periodNumber < 13 ? periodNumber : 99; // неопределённый код периода (признак ошибки)
            case 3:
                return 0 < periodNumber && periodNumber < 5 ? 20 + periodNumber : 99; // неопределённый код периода (признак ошибки)
            case 6:
                return 31;
            case 9:
                return 33;
            case 0:
                return 34;
            default:
                return 99; // неопределённый код периода (признак ошибки)
            }
        }
    }
}
