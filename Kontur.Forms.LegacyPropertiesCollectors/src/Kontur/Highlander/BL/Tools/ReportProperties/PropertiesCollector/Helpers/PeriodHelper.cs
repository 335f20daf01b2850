/*
 * Turns a pair of dates into a Russian reporting-period label by matching each date's day and
 * month as "dd.MM" text. Known month, quarter, cumulative-month and full-year spans get names.
 * Anything else falls back to "период с dd.MM по dd.MM". The year comes from the first date only,
 * and includeYear decides whether it is appended.
 */
using System;
using Kontur.Forms.PropertiesCollector.Annotations;

namespace Kontur.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers
{
    [PropertiesCollectorPlugin("Kontur.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers.PeriodHelper, LegacyPropertiesCollectors")]
    public class PeriodHelper
    {
        /// <summary>
        /// The tick counts become DateTime values that are passed straight to the DateTime
        /// overload.
        /// </summary>
        public static string PreparePeriod(long ticks1, long ticks2, bool includeYear = true)
        {
            return PreparePeriod(new DateTime(ticks1), new DateTime(ticks2), includeYear);
        }

        public static string PreparePeriod(DateTime value1, DateTime value2, bool includeYear = true)
        {
            var year = value1.Year;
            var date1 = value1.ToString("dd.MM");
            var date2 = value2.ToString("dd.MM");
            var result = "период с " + date1 + " по " + date2; //default value
            // Checked before any matching: a first date before 1995 yields this fixed label, with
            // no year even when includeYear is true.
            if (year < 1995)
                return "за неопределенный период";

            switch (date1)
            {
                // From 01.01 the end date selects a cumulative span. An end such as 15.03 matches
                // no case and keeps the default text.
                case "01.01":
                    switch (date2)
                    {
                        case "01.01":
                            result = "иной период";
                            break;
                        case "31.01":
                            result = "январь";
                            break;
                        case "28.02":
                        case "29.02":
                            result = "2 месяца";
                            break;
                        case "31.03":
                            result = "I квартал";
                            break;
                        case "30.04":
                            result = "4 месяца";
                            break;
                        case "31.05":
                            result = "5 месяцев";
                            break;
                        case "30.06":
                            result = "первое полугодие";
                            break;
                        case "31.07":
                            result = "7 месяцев";
                            break;
                        case "31.08":
                            result = "8 месяцев";
                            break;
                        case "30.09":
                            result = "9 месяцев";
                            break;
                        case "31.10":
                            result = "10 месяцев";
                            break;
                        case "30.11":
                            result = "11 месяцев";
                            break;
                        case "30.12":
                        case "31.12":
                            // Full-year spans return here and skip the generic suffix, giving "за
                            // N год" or just "год".
                            if (includeYear)
                                return string.Format("за {0} год", year);
                            return "год";
                    }
                    break;
                // Single-month starts like this ignore the end date: 01.02 to 31.12 still gives
                // "февраль".
                case "01.02":
                    result = "февраль";
                    break;
                case "01.03":
                    result = "март";
                    break;
                // Only two end dates are recognized for quarter-start months, so 01.04 to 31.05
                // keeps the default text.
                case "01.04":
                    switch (date2)
                    {
                        case "30.04":
                            result = "апрель";
                            break;
                        case "30.06":
                            result = "II квартал";
                            break;
                    }
                    break;
                case "01.05":
                    result = "май";
                    break;
                case "01.06":
                    result = "июнь";
                    break;
                case "01.07":
                    switch (date2)
                    {
                        case "31.07":
                            result = "июль";
                            break;
                        case "30.09":
                            result = "III квартал";
                            break;
                    }
                    break;
                case "01.08":
                    result = "август";
                    break;
                case "01.09":
                    result = "сентябрь";
                    break;
                case "01.10":
                    switch (date2)
                    {
                        case "31.10":
                            result = "октябрь";
                            break;
                        case "31.12":
                            result = "IV квартал";
                            break;
                    }
                    break;
                case "01.11":
                    result = "ноябрь";
                    break;
                case "01.12":
                    result = "декабрь";
                    break;
            }
            // Wraps whatever was chosen, the default included. For 01.04 to 30.06 with year N this
            // gives "за II квартал N года", and for 05.03 to 20.03 it gives "за период с 05.03 по
            // 20.03 N года".
            if (includeYear)
                return string.Format("за {0} {1} года", result, year);
            return result;
        }
    }
}
