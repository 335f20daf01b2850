/*
 * Turns a date range into a period label made of a period part and a year part. Parse sorts a
 * range into one of three kinds: invalid (null, or begin not before end), known, or unknown. Known
 * ranges are a whole calendar month, or an aligned quarter, half-year, nine months from January,
 * or whole year inside one calendar year. Unknown ranges are shown as their two dates.
 * GetFullDescription renders the three kinds as an empty string, "period year", or the date text.
 * The static GetDescription overloads chain Parse and GetFullDescription, and the descriptors
 * beside this class call them.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Properties;

namespace TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors {
    public class PeriodDescription {
        /// <summary>
        /// Private, so instances come only from Parse and its factory helpers.
        /// </summary>
        private PeriodDescription(int? yearPart, string periodPart, bool isKnownPeriod) {
            YearPart = yearPart;
            PeriodPart = periodPart;
            IsKnownPeriod = isKnownPeriod;
        }

        public static PeriodDescription Parse(DateTime begin, DateTime end) {
            return Parse(new LandaNexDatePeriod {Begin = begin, End = end});
        }

        public static PeriodDescription Parse(LandaNexDatePeriod datePeriod) {
            // Equal begin and end also count as invalid.
            if(datePeriod == null || datePeriod.Begin >= datePeriod.End)
                return CreateInvalidPeriodDescription();

            var begin = datePeriod.Begin;
            var end = datePeriod.End;
            // Only ranges running from the first day of a month to the last day of a month can be
            // named. Time of day is not checked. For example, 02.03.2020–31.03.2020 becomes
            // unknown.
            if(begin.Day != 1 || end.Day != DateTime.DaysInMonth(end.Year, end.Month))
                return CreateUnknownPeriodDescription(begin, end);

            if(end.Year == begin.Year && end.Month == begin.Month)
                return CreateOneMonthPeriod(end);

            string periodName;
            // Counts calendar months inclusively. For example, 01.04.2020–30.06.2020 gives 12*0 +
            // 6 - 4 + 1 = 3.
            var monthsCount = monthsInYear*(end.Year - begin.Year) + end.Month - begin.Month + 1;
            if(!periodToText.TryGetValue(monthsCount, out periodName))
                return CreateUnknownPeriodDescription(begin, end);

            var beginPeriod = string.Empty;
            // Integer division: counts 3 and 6 give 4 and 2 and take this branch; counts 9 and 12
            // give 1 and take the else branch.
            if(monthsInYear/monthsCount > 1)
            {
                // The ordinal is taken from the end month and must divide exactly. June over 3
                // months gives 2, hence "2 квартал". A March–May range gives 5/3 = 1 and 3 ≠ 5, so
                // it becomes unknown.
                var periodLength = end.Month/monthsCount;
                if(monthsCount*periodLength != end.Month)
                    return CreateUnknownPeriodDescription(begin, end);
                beginPeriod = periodLength + " ";
            }
            else
            {
                // Nine months and a year are named only when they start in January. For example,
                // Jan–Sep gives "9 месяцев" and Apr–Dec is unknown.
                if(begin.Month != 1)
                    return CreateUnknownPeriodDescription(begin, end); 
            }
            return new PeriodDescription(end.Year, beginPeriod + periodName, true);
        }

        /// <summary>
        /// Only an invalid description lacks these parts.
        /// </summary>
        public string GetFullDescription() {
            if(!YearPart.HasValue || PeriodPart == null)
                return string.Empty;

            // Unknown descriptions already carry the years inside the date text, so the year is
            // not appended again.
            if(!IsKnownPeriod)
                return PeriodPart;

            return string.Format("{0} {1}", PeriodPart, YearPart);
        }

        public static string GetDescription(LandaNexDatePeriod period) {
            return Parse(period).GetFullDescription();
        }

        public static string GetDescription(DateTime begin, DateTime end) {
            return GetDescription(new LandaNexDatePeriod {Begin = begin, End = end});
        }

        private static PeriodDescription CreateOneMonthPeriod(DateTime end) {
            // The array is zero-based, so month 1 maps to index 0.
            return new PeriodDescription(end.Year, monthToText[end.Month - 1], true);
        }

        private static PeriodDescription CreateInvalidPeriodDescription() {
            return new PeriodDescription(null, null, false);
        }
        
        /// <summary>
        /// The '.' characters in the format are literals, giving text like "02.03.2020-31.03.2020".
        /// End's year is stored but not printed for this kind.
        /// </summary>
        private static PeriodDescription CreateUnknownPeriodDescription(DateTime begin, DateTime end) {
            return new PeriodDescription(end.Year,
                                            begin.ToString("dd.MM.yyyy") + "-" + end.ToString("dd.MM.yyyy"),
                                            false);
        }

        /// <summary>
        /// Null only for invalid descriptions.
        /// </summary>
        [CanBeNull]
        public int? YearPart { get; private set; }
        [CanBeNull]
        public string PeriodPart { get; private set; }
        public bool IsKnownPeriod { get; private set; }

        private const int monthsInYear = 12;
        
        private static readonly string[] monthToText = {
                                                           "Январь",
                                                           "Февраль",
                                                           "Март",
                                                           "Апрель",
                                                           "Май",
                                                           "Июнь",
                                                           "Июль",
                                                           "Август",
                                                           "Сентябрь",
                                                           "Октябрь",
                                                           "Ноябрь",
                                                           "Декабрь"
                                                       };
        
        /// <summary>
        /// Keys are month counts. "9 месяцев" already contains its count, so it never gets an
        /// ordinal prefix.
        /// </summary>
        private static readonly Dictionary<int, string> periodToText = new Dictionary<int, string>
                                                                           {
                                                                                {
                                                                                    3,
                                                                                    "квартал"
                                                                                },
                                                                                {
                                                                                    6,
                                                                                    "полугодие"
                                                                                },
                                                                                {
                                                                                    9,
                                                                                    "9 месяцев"
                                                                                },
                                                                           {
                                                                               12,
                                                                               "год"
                                                                           }
                                                                       };
    }
}
