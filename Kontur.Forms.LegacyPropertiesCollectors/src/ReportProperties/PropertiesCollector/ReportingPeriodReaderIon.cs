/*
 * Derives a request's reporting period from its request-kind code, reading different requisites
 * for each kind through the supplied reader. Dates are turned into DateTime values by
 * ParseDateExact. Any unknown code, absent requisite or rejected combination falls through to the
 * period from DateTime.MinValue to DateTime.MaxValue.
 */
using System;
using System.Globalization;
using Kontur.FormsClassification;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    public class ReportingPeriodReaderIon
    {
        public static DatePeriod Read(XmlRequisiteReaderLegacy reader)
        {
            // A null Read result counts as an absent requisite: each case returns only when its
            // values are present, and otherwise break leads to the unbounded period.
            switch (reader.Read(@"ЗапрИнфУсл@КодЗапр"))
            {
                case "1":
                    {
                        var dateStr = reader.Read(@"СпрРасБюд@НаДату");
                        if (dateStr != null)
                        {
                            var date = ParseDateExact(dateStr);
                            return new DatePeriod(date, date);
                        }
                    }
                    break;
                case "2":
                    {
                        var yearStr = reader.Read(@"ВыпОперРас@Год");
                        if (yearStr != null)
                        {
                            int year;
                            // The TryParse result is ignored, so a non-numeric year stays 0 and
                            // the range check turns it into the unbounded period. The check also
                            // stops the DateTime constructor from throwing. For example, "2021"
                            // yields 1 Jan 2021 to 31 Dec 2021.
                            int.TryParse(yearStr, out year);
                            if (year < 1 || year > 9999)
                                return new DatePeriod(DateTime.MinValue, DateTime.MaxValue);
                            return new DatePeriod(new DateTime(year, 1, 1), new DateTime(year, 12, 31));
                        }
                    }
                    break;
                case "3":
                    {
                        var strDateStart = reader.Read(@"ПеречНалДекл@ДатаНач");
                        var strDateEnd = reader.Read(@"ПеречНалДекл@ДатаКон");
                        if (strDateStart != null && strDateEnd != null)
                        {
                            var dateStart = ParseDateExact(strDateStart);
                            var dateEnd = ParseDateExact(strDateEnd);
                            // Reversed bounds fall through to the unbounded period. Two
                            // unparseable dates both become DateTime.MinValue and pass this check.
                            if (dateStart.Date <= dateEnd.Date)
                                return new DatePeriod(dateStart, dateEnd);
                        }
                    }
                    break;
                case "4":
                    {
                        var dateStr = reader.Read(@"АктСвер@НаДату");
                        var yearStr = reader.Read(@"АктСвер@Год");
                        if (dateStr != null && yearStr != null)
                        {
                            // A value with three dot-separated parts is parsed as a full date;
                            // otherwise the year is appended, so "05.03" with year "2020" becomes
                            // "05.03.2020".
                            var date = dateStr.Split('.').Length == 3
                                ? ParseDateExact(dateStr)
                                : ParseDateExact(dateStr + "." + yearStr);
                            return new DatePeriod(date, date);
                        }
                    }
                    break;
                case "5":
                    {
                        var dateStr = reader.Read(@"СпрИспОбяз@НаДату");
                        if (dateStr != null)
                        {
                            var date = ParseDateExact(dateStr);
                            return new DatePeriod(date, date);
                        }
                    }
                    break;
            }
            return new DatePeriod(DateTime.MinValue, DateTime.MaxValue);
        }

        internal static DateTime ParseDateExact(string date)
        {
            DateTime dt;
            // On failure dt is left at DateTime.MinValue and returned, so malformed text gives
            // that date instead of an exception.
            DateTime.TryParseExact(date, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
            return dt;
        }
    }
}
