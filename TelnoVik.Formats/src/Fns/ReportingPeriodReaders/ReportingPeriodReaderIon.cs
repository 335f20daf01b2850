/*
 * Reads the period of information requests, choosing requisites by the request code in
 * ЗапрИнфУсл@КодЗапр. Codes 1, 4 and 5 give a single-day period, 2 gives a calendar year and 3
 * gives an explicit range. An unknown code or a missing requisite gives a period from
 * DateTime.MinValue to DateTime.MaxValue instead of null. reportingPeriodCode is never set here,
 * so it stays 99.
 */
using System;
using System.Globalization;
using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Fns.ReportingPeriodReaders
{
    public class ReportingPeriodReaderIon : AbstractReportingPeriodReader
    {
        public override DatePeriod Read(IRequisitesReader reader, IClassificationSnapshot classificationSnapshot, int gfv)
        {
            switch(reader.Read("ЗапрИнфУсл@КодЗапр"))
            {
            case "1":
            {
                var dateString = reader.Read("СпрРасБюд@НаДату");
                if(dateString != null)
                {
                    var date = ParseDateExact(dateString);
                    return new DatePeriod(date, date);
                }
                break;
            }
            case "2":
            {
                var year = reader.Read("ВыпОперРас@Год");
                if(year != null)
                {
                    int iyear;
                    // A non-numeric year leaves iyear at 0, which the range check turns into the
                    // unbounded period before the DateTime constructor could throw.
                    int.TryParse(year, out iyear);
                    if(iyear < 1 || iyear > 9999)
                        return new DatePeriod(DateTime.MinValue, DateTime.MaxValue);
                    return new DatePeriod(new DateTime(iyear, 1, 1), new DateTime(iyear, 12, 31));
                }
                break;
            }
            case "3":
            {
                var dateNach = reader.Read("ПеречНалДекл@ДатаНач");
                var dateKon = reader.Read("ПеречНалДекл@ДатаКон");
                if(dateNach != null && dateKon != null)
                    return new DatePeriod(ParseDateExact(dateNach), ParseDateExact(dateKon));
                break;
            }
            case "4":
            {
                var date = reader.Read("АктСвер@НаДату");
                var year = reader.Read("АктСвер@Год");
                if(date != null && year != null)
                {
                    // The date may carry only day and month; in that case the year requisite is
                    // appended, so dd.MM plus the year becomes dd.MM.yyyy.
                    var reportDate = date.Split('.').Length == 3 ? ParseDateExact(date) : ParseDateExact(date + "." + year);
                    return new DatePeriod(reportDate, reportDate);
                }
                break;
            }
            case "5":
            {
                var dateString = reader.Read("СпрИспОбяз@НаДату");
                if(dateString != null)
                {
                    var date = ParseDateExact(dateString);
                    return new DatePeriod(date, date);
                }
                break;
            }
            }
            return new DatePeriod(DateTime.MinValue, DateTime.MaxValue);
        }

        /// <summary>
        /// Ill-formed input does not throw: TryParseExact leaves result at DateTime.MinValue, so a
        /// bad date yields a period on the earliest representable day.
        /// </summary>
        internal static DateTime ParseDateExact(string date)
        {
            DateTime result;
            DateTime.TryParseExact(date, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
            return result;
        }

        /// <summary>
        /// Returns 0 whatever the requisites contain.
        /// </summary>
        public override int? GetYear(IRequisitesReader reader, IClassificationSnapshot classificationSnapshot, int gfv)
        {
            return 0;
        }
    }
}
