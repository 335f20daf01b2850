/*
 * Turns reporting-period codes and serialized title instances into typed period values and
 * concrete date ranges for a form. Dash-separated period codes are decoded by PeriodParser, and
 * underscore-separated title instances are decoded here. NormalizeTitleInstance masks an instance
 * by the form's title description and then passes it to HardNormalizeTitleInstance. That method
 * runs a rule table held in three parallel lists: for each matching detect entry it clears the
 * reset bits and then adds the set bits. The BuildDatePeriod overloads turn a title instance, a
 * year plus PERIOD value, or a date into begin and end dates, falling back to
 * DateTime.MinValue..MaxValue when no range can be built, and InitPeriodsDate chooses among them
 * using the form's title description.
 */
namespace Kontur.FormsClassification.FormatsProperties
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using Kontur.FormsClassification.Trash;

    using FormsClassification.Core;
    using FormsClassification.Core.FormatsProperties;

    public class PeriodCodesHelper : IPeriodCodesHelper
    {
        public const PeriodModifiersEnum PersistentPeriodModifiers = PeriodModifiersEnum.Cumulative;
        public const FormModifiersEnum PersistentFormModifiers = FormModifiersEnum.Corrections;

        /// <summary>
        /// Bits OR-ed into an instance by rule i after abuseDetectingFlags[i] matched and
        /// abuseResetFlags[i] was cleared. Index i in all three lists belongs to one rule, so the
        /// lists must keep the same length and order. Empty entries add nothing; entries 0 and 4
        /// add the Year bit.
        /// </summary>
        private static readonly List<TitleNormalizeInfo> abuseSetFlags = new List<TitleNormalizeInfo> 
        { 
            new TitleNormalizeInfo { Period = PeriodsEnum.Year }, 
            new TitleNormalizeInfo(), 
            new TitleNormalizeInfo(),
            new TitleNormalizeInfo(),
            new TitleNormalizeInfo { Period = PeriodsEnum.Year },
            new TitleNormalizeInfo(),
            new TitleNormalizeInfo(),
        };
        /// <summary>
        /// Detection patterns, checked in order by HardNormalizeTitleInstance. An entry matches
        /// when all of its bits are present and, where a restriction list is given, the instance's
        /// period number is in it. Each rule sees the instance as earlier rules left it, so
        /// reordering entries can change results.
        /// </summary>
        private readonly List<TitleNormalizeInfo> abuseDetectingFlags = new List<TitleNormalizeInfo>
        {
            new TitleNormalizeInfo { PeriodModifiers = PeriodModifiersEnum.LastPeriodForLikvidation }, 
            new TitleNormalizeInfo { PeriodModifiers = PeriodModifiersEnum.IntermidiateOrFinal }, 
            new TitleNormalizeInfo { PeriodModifiers = PeriodModifiersEnum.Reorganization },
            new TitleNormalizeInfo { Period = PeriodsEnum.Quarter, PeriodModifiers = PeriodModifiersEnum.Cumulative, PeriodNumberRestrictions = new List<int> { 1 } },
            new TitleNormalizeInfo { Period = PeriodsEnum.Quarter, PeriodModifiers = PeriodModifiersEnum.Cumulative, PeriodNumberRestrictions = new List<int> { 4 } },
            new TitleNormalizeInfo { Period = PeriodsEnum.Month },
            new TitleNormalizeInfo { Period = PeriodsEnum.Date },
        };

        /// <summary>
        /// Bits cleared by rule i before its set entry is applied. Entry 4 also resets PeriodNumber
        /// to 0 through its restriction list. Example: a cumulative 4th quarter matches detect
        /// entry 4, loses Quarter and Cumulative with PeriodNumber 0, and then gains Year. A
        /// cumulative 1st quarter matches entry 3 and only loses Cumulative.
        /// </summary>
        private readonly List<TitleNormalizeInfo> abuseResetFlags = new List<TitleNormalizeInfo> 
        { 
            new TitleNormalizeInfo { Period = PeriodsEnum.AllPeriods, PeriodModifiers = EnumParser.InverseEnum(PeriodModifiersEnum.LastPeriodForLikvidation) },
            new TitleNormalizeInfo { PeriodModifiers = PeriodModifiersEnum.Reorganization },
            new TitleNormalizeInfo { PeriodModifiers = PeriodModifiersEnum.Partnership },
            new TitleNormalizeInfo { PeriodModifiers = PeriodModifiersEnum.Cumulative },
            new TitleNormalizeInfo { Period = PeriodsEnum.Quarter, PeriodModifiers = PeriodModifiersEnum.Cumulative, PeriodNumberRestrictions = new List<int> { 0 } },
            new TitleNormalizeInfo { PeriodModifiers = PeriodModifiersEnum.Partnership },
            new TitleNormalizeInfo { PeriodModifiers = PeriodModifiersEnum.Cumulative },
        };

        private readonly ClassificationTrash classificationTrash;
        private readonly IFormatProperties formatProperties;

        public PeriodCodesHelper(IFormatProperties formatProperties, ClassificationTrash classificationTrash)
        {
            this.formatProperties = formatProperties;
            this.classificationTrash = classificationTrash;
        }

        /// <summary>
        /// Both codes go through NormalizeCode, so "01-10-3" and "1-10-03" compare equal. A null
        /// code throws NullReferenceException from Split.
        /// </summary>
        public bool AreCodesEqual(string code1, string code2)
        {
            return NormalizeCode(code1) == NormalizeCode(code2);
        }

        /// <summary>
        /// This member and the next two forward unchanged to PeriodParser.
        /// </summary>
        public void ParsePeriodsString(string code, out PeriodsEnum period, out PeriodModifiersEnum periodModifiers, out int periodNumber)
        {
            PeriodParser.ParsePeriodsString(code, out period, out periodModifiers, out periodNumber);
        }

        public int GetPeriodNumberFromCode(string code)
        {
            return PeriodParser.GetPeriodNumberFromCode(code);
        }

        public bool TryParsePeriodsString(string code, out PeriodsEnum period, out PeriodModifiersEnum periodModifiers, out int periodNumber)
        {
            return PeriodParser.TryParsePeriodsString(code, out period, out periodModifiers, out periodNumber);
        }

        /// <summary>
        /// Same parsing as TryParseTitleInstance, but throws InvalidOperationException with the
        /// input text on failure.
        /// </summary>
        public TitleInstance ParseTitleInstance(string serializedTitleInstane)
        {
            TitleInstance result;
            if (!TryParseTitleInstance(serializedTitleInstane, out result)) throw new InvalidOperationException("Not able to parse title instance from string '" + serializedTitleInstane + "'");
            return result;
        }

        /// <summary>
        /// Expects at least six underscore-separated fields: period (decimal), period modifiers,
        /// form modifiers, period number, year and correction number. Extra fields are ignored. The
        /// period number and correction number are read only when their guarding bits call for
        /// them, but those fields must still be present.
        /// </summary>
        public bool TryParseTitleInstance(string serializedTitleInstane, out TitleInstance titleInstance)
        {
            // The out value is created first so it is assigned on every path. On a false return
            // the caller receives whatever fields were filled before the failing step.
            titleInstance = new TitleInstance();
            if (String.IsNullOrEmpty(serializedTitleInstane)) return false;
            var sts = serializedTitleInstane.Split('_');
            if (sts.Length < 6) return false;

            PeriodsEnum period;
            if (!EnumParser.TryParseEnum(sts[0], out period, 10, true)) return false;
            titleInstance.Period = period;
            PeriodModifiersEnum periodModifiers;
            if (!EnumParser.TryParseEnum(sts[1], out periodModifiers)) return false;
            titleInstance.PeriodModifiers = periodModifiers;
            FormModifiersEnum formModifiers;
            if (!EnumParser.TryParseEnum(sts[2], out formModifiers)) return false;
            titleInstance.FormModifiers = formModifiers;

            int periodNumer;
            // Period numbers are parsed only for non-yearly periods, so yearly titles keep the
            // default PeriodNumber and field 3 can hold any text.
            if ((period & PeriodsEnum.Year) == 0)
            {
                int pn;
                if (!EnumParser.TryParseToInt(sts[3], 10, out pn)) return false;
                titleInstance.PeriodNumber = pn;
            }
            // periodNumer receives the year from field 4.
            if (!EnumParser.TryParseToInt(sts[4], 10, out periodNumer)) return false;
            titleInstance.Year = periodNumer;

            // The correction number is read only when the Corrections bit is set; otherwise field
            // 5 is not checked.
            if ((formModifiers & FormModifiersEnum.Corrections) != 0)
            {
                int correctionsNumber;
                if (!EnumParser.TryParseToInt(sts[5], 10, out correctionsNumber)) return false;
                titleInstance.CorrectionNumber = correctionsNumber;
            }

            return true;
        }

        /// <summary>
        /// Each flag set is ANDed with the form's description, which drops any bit the form does
        /// not allow. For cumulative forms the modifiers are then replaced entirely by Cumulative,
        /// discarding all others, before the rule table runs.
        /// </summary>
        public TitleInstance NormalizeTitleInstance(TitleInstance titleInstance, TitleDescription titleDescription)
        {
            var result = titleInstance;
            result.Period &= titleDescription.Period;
            result.PeriodModifiers &= titleDescription.PeriodModifiers;
            result.FormModifiers &= titleDescription.FormModifiers;
            if(titleDescription.IsCumulative) result.PeriodModifiers = PeriodModifiersEnum.Cumulative;

            return HardNormalizeTitleInstance(result);
        }

        public TitleInstance HardNormalizeTitleInstance(TitleInstance titleInstance)
        {
            var result = titleInstance;
            // Each rule applies a reset followed by a set. Example: an instance with Month and
            // Partnership matches detect entry 5 and loses Partnership.
            for (int i = 0; i < abuseDetectingFlags.Count; i++)
                if (FlagsMatch(result, abuseDetectingFlags[i]))
                    result = ApplyFlags(ApplyFlags(result, abuseResetFlags[i], true), abuseSetFlags[i]);
            // Yearly and null periods carry no period number, and a correction number is kept only
            // while the Corrections bit is set, so equal titles end up with equal numbers.
            if ((result.Period & PeriodsEnum.Year) != 0) result.PeriodNumber = 0;
            if (result.Period == PeriodsEnum.NullPeriod) result.PeriodNumber = 0;
            if ((result.FormModifiers & FormModifiersEnum.Corrections) == 0) result.CorrectionNumber = 0;

            return result;
        }

        /// <summary>
        /// Starts from 1 January to 31 December of the title's year. A year outside DateTime's
        /// range makes the constructor throw, and the result is then MinValue..MaxValue.
        /// Other-period and liquidation titles get the whole year. The switch compares exact Period
        /// values, so combined bits fall to the unbounded default.
        /// </summary>
        public DatePeriod BuildDatePeriod(TitleInstance titleInstance)
        {
            DateTime beginDate;
            DateTime endDate;
            try
            {
                beginDate = new DateTime(titleInstance.Year, 1, 1);
                endDate = beginDate.AddYears(1).AddDays(-1);
            }
            catch (Exception)
            {
                return new DatePeriod(DateTime.MinValue, DateTime.MaxValue);
            }
            if (titleInstance.IsOtherPeriod) return new DatePeriod(beginDate, endDate);
            if ((titleInstance.PeriodModifiers & PeriodModifiersEnum.LastPeriodForLikvidation) != 0) return new DatePeriod(beginDate, endDate);

            switch (titleInstance.Period)
            {
                case PeriodsEnum.Year:
                    return new DatePeriod(beginDate, endDate);
                case PeriodsEnum.Quarter:
                    // Example: quarter 2 ends on 1 January plus 6 months minus one day, which is
                    // 30 June. The non-cumulative range starts on 1 April; the cumulative range
                    // keeps 1 January.
                    endDate = beginDate.AddMonths(titleInstance.PeriodNumber * 3).AddDays(-1);
                    if (!titleInstance.IsCumulative) beginDate = beginDate.AddMonths((titleInstance.PeriodNumber - 1) * 3);
                    return new DatePeriod(beginDate, endDate);
                case PeriodsEnum.Month:
                    // Example: month 3 gives 1–31 March, or 1 January–31 March when cumulative.
                    endDate = beginDate.AddMonths(titleInstance.PeriodNumber).AddDays(-1);
                    if (!titleInstance.IsCumulative) beginDate = beginDate.AddMonths(titleInstance.PeriodNumber - 1);
                    return new DatePeriod(beginDate, endDate);
                case PeriodsEnum.Halfyear:
                    // Example: half-year 2 gives 1 July–31 December.
                    endDate = beginDate.AddMonths(titleInstance.PeriodNumber * 6).AddDays(-1);
                    if (!titleInstance.IsCumulative) beginDate = beginDate.AddMonths((titleInstance.PeriodNumber - 1) * 6);
                    return new DatePeriod(beginDate, endDate);
                case PeriodsEnum.Decade:
                    // A decade is a ten-day block, clamped so it does not cross into the next
                    // year. Example: in a non-leap year, decade 37 starts 360 days after 1
                    // January, on 27 December. Its raw end, 6 January, is in the next year, so the
                    // end is clamped to 31 December.
                    beginDate = FirstDateOfDecade(titleInstance.Year, titleInstance.PeriodNumber);
                    endDate = beginDate.AddDays(9);
                    if (endDate.Year > beginDate.Year) endDate = new DateTime(beginDate.Year, 12, 31);
                    return new DatePeriod(beginDate, endDate);
                case PeriodsEnum.Week:
                    // Week numbers are ISO 8601 weeks starting on Monday, so the range can begin
                    // in the previous year.
                    beginDate = FirstDateOfWeekIso8601(titleInstance.Year, titleInstance.PeriodNumber);
                    endDate = beginDate.AddDays(6);
                    return new DatePeriod(beginDate, endDate);
                default:
                    return new DatePeriod(DateTime.MinValue, DateTime.MaxValue);
            }
        }

        /// <summary>
        /// Возвращает период, который используется отправителем при заполнении формы
        /// </summary>
        public PeriodsInstance InitPeriodsDate(int gfv, string year, string period, string date, string customPeriodBegin, string customPeriodEnd)
        {
            // Both dates start as DateTime.MinValue. Three branches are tried in order: an on-date
            // form with a parsed date, an other-periods form using the custom bounds, and finally
            // a year from 1 to 9998 with the PERIOD value. When none applies, the dates stay at
            // MinValue.
            var dp = new PeriodsInstance();
            dp.PeriodBegin = dp.PeriodEnd = DateTime.MinValue;

            int iY;
            // A failed int.TryParse leaves 0, so a missing or non-numeric year skips the year
            // branch, and a non-numeric period gives PeriodCode 0.
            int.TryParse(year, out iY);
            int iP;
            int.TryParse(period, out iP);

            dp.PeriodCode = iP;
            // The raw period text is kept as given, with "0" only for null.
            dp.PeriodCodeString = period ?? "0";

            DateTime dtDate;
            DateParser.TryParse(date, out dtDate);

            TitleDescription thDescription = formatProperties.GetTitleDescription(gfv);
            // DateTime.MinValue is treated as "no date", so a date that did not parse falls
            // through to the next branches.
            if (thDescription.IsOnDate && dtDate != DateTime.MinValue) // период указывается датой |
            {
                // и дата указана -> считаем
                var bd = BuildDatePeriod(gfv, dtDate);

                dp.PeriodBegin = bd.Begin;
                dp.PeriodEnd = bd.End;

                dp.DateYear = dtDate.Year.ToString();
            }
            else if ((thDescription.Period & PeriodsEnum.OtherPeriods) == PeriodsEnum.OtherPeriods) // прочий начало-конец периода
            {
                // период указывается отрезком |||

                DateTime sPeriodBegin;
                DateParser.TryParse(customPeriodBegin, out sPeriodBegin);

                DateTime sPeriodEnd;
                bool succ = DateParser.TryParse(customPeriodEnd, out sPeriodEnd);
                // The parse result for the begin date is not checked, while an unparsable end date
                // leaves the range open up to DateTime.MaxValue.
                if (!succ) sPeriodEnd = DateTime.MaxValue;

                dp.PeriodBegin = sPeriodBegin;
                dp.PeriodEnd = sPeriodEnd;
            }
            else if (iY < 9999 && iY > 0)
            {
                // The range is computed from the original period text before the substitutions
                // below. Those substitutions change only the code fields, not the dates.
                var bd = BuildDatePeriod(gfv, iY, period);

                if (string.IsNullOrEmpty(period))
                {
                    // Период не указан небходимо различать ненужные периоды (нет смысла в ФНС)
                    if (classificationTrash.IsFNSForm(gfv))
                    {
                        // If a form passes both checks, the FSS value wins because it is assigned
                        // last.
                        dp.PeriodCode = 34;
                        dp.PeriodCodeString = "34";
                    }

                    if (classificationTrash.IsFssForm(gfv))
                    {
                        dp.PeriodCode = -1;
                        dp.PeriodCodeString = "-1";
                    }
                }

                dp.PeriodBegin = bd.Begin;
                dp.PeriodEnd = bd.End;
            }

            return dp;
        }


        /// <summary>
        /// Возвращает диапазон дат для указанного года и значения параметра PERIOD (исходя из модификаторов периода "за период с 1 января по ..." и/или "за отчетный период")
        /// </summary>
        /// <param name="gfv">Тип отчёта</param>
        /// <param name="year">Год</param>
        /// <param name="periodValue">Значение параметра  PERIOD</param>
        public DatePeriod BuildDatePeriod(int gfv, int year, int periodValue)
        {
            // Formats the number in the current culture and uses the string overload.
            return BuildDatePeriod(gfv, year, periodValue.ToString());
        }

        /// <summary>
        /// Возвращает диапазон дат для указанного года и значения параметра PERIOD (исходя из модификаторов периода "за период с 1 января по ..." и/или "за отчетный период")
        /// </summary>
        /// <param name="gfv">Тип отчёта</param>
        /// <param name="year">Год</param>
        /// <param name="periodValue">Значение параметра  PERIOD</param>
        public DatePeriod BuildDatePeriod(int gfv, int year, string periodValue)
        {
            // The PERIOD value is mapped to a period code through the format properties; the code
            // "0-0-0" is handled separately below.
            string periodCode = formatProperties.GetCodeForPropertyValue(gfv, PropertyEnum.Period, periodValue);
            TitleInstance titleInstance;
            // Если значение параметра PERIOD равно 0
            if (periodCode == "0-0-0")
            {
                // Диапозон дат - с 01.01. по 31.12 для указанного года, если форма годовая
                // Диапозон дат - прочерки, если форма не годовая

                DateTime beginDate;
                DateTime endDate;
                // A year outside DateTime's range yields MinValue..MaxValue.
                try
                {
                    beginDate = new DateTime(year, 1, 1);
                    endDate = beginDate.AddYears(1).AddDays(-1);
                }
                catch (Exception)
                {
                    return new DatePeriod(DateTime.MinValue, DateTime.MaxValue);
                }
                TitleDescription titleDescription = formatProperties.GetTitleDescription(gfv);
                // For "0-0-0", yearly forms get the whole year and all other forms get an
                // unbounded range.
                if (titleDescription.IsYearly) return new DatePeriod(beginDate, endDate);
                return new DatePeriod(DateTime.MinValue, DateTime.MaxValue);
            }

            // Создаем экземпляр титула и заполняем его параметры
            titleInstance = new TitleInstance { Year = year };
            //  - формат периода
            PeriodParser.ParsePeriodsString(periodCode, out titleInstance.Period, out titleInstance.PeriodModifiers, out titleInstance.PeriodNumber);

            return BuildDatePeriod(titleInstance);
        }

        /// <summary>
        /// для форм с параметром "на дату"
        /// </summary>
        public DatePeriod BuildDatePeriod(int gfv, DateTime dateTime)
        {
            // Forms without the on-date property always get MinValue..MaxValue. For the rest, the
            // Date property sets the accuracy; an empty value means the exact date.
            TitleDescription titleDescription = formatProperties.GetTitleDescription(gfv);
            DateTime beginDate = DateTime.MinValue;
            var endDate = DateTime.MaxValue;
            if (!titleDescription.IsOnDate) return new DatePeriod(beginDate, endDate);

            string dateAccuracyStr = formatProperties.GetValueForPropertyCode(gfv, PropertyEnum.Date, String.Empty);

            var dateAccuracy = String.IsNullOrEmpty(dateAccuracyStr) ? PeriodsEnum.Date : EnumParser.ParseEnumFromBitsString<PeriodsEnum>(dateAccuracyStr, "Not able to parse periods from string '{0}'");
            switch (dateAccuracy)
            {
                case PeriodsEnum.Date: beginDate = endDate = dateTime; break;
                case PeriodsEnum.Month:
                    beginDate = new DateTime(dateTime.Year, dateTime.Month, 1);
                    endDate = beginDate.AddMonths(1).AddDays(-1);
                    break;
                case PeriodsEnum.Quarter:
                    // Example: August (month 8) gives (7 / 3) + 1 = quarter 3, which starts in
                    // month 3 * 3 - 2 = 7, so the range is 1 July–30 September.
                    int quarter = ((dateTime.Month - 1) / 3) + 1;
                    beginDate = new DateTime(dateTime.Year, quarter * 3 - 2, 1);
                    endDate = beginDate.AddMonths(3).AddDays(-1);
                    break;
                case PeriodsEnum.Halfyear:
                    // Months 7–12 fall in the second half, starting 1 July; all others start 1
                    // January.
                    int halfYearBeginnoMonth = dateTime.Month >= 7 ? 7 : 1;

                    beginDate = new DateTime(dateTime.Year, halfYearBeginnoMonth, 1);
                    endDate = beginDate.AddMonths(6).AddDays(-1);
                    break;
                case PeriodsEnum.Year:
                    beginDate = new DateTime(dateTime.Year, 1, 1);
                    endDate = beginDate.AddYears(1).AddDays(-1);
                    break;
                // Any other accuracy keeps the MinValue..MaxValue range set above.
                default:
                    break;
            }

            return new DatePeriod(beginDate, endDate);
        }

        /// <summary>
        /// Every bit in the pattern must be present in the instance; extra instance bits are
        /// allowed. A null restriction list accepts any value.
        /// </summary>
        private bool FlagsMatch(TitleInstance titleInstance, TitleNormalizeInfo titleFlags)
        {
            return (titleInstance.Period & titleFlags.Period) == titleFlags.Period
                && (titleInstance.PeriodModifiers & titleFlags.PeriodModifiers) == titleFlags.PeriodModifiers
                && (titleInstance.FormModifiers & titleFlags.FormModifiers) == titleFlags.FormModifiers
                && (titleFlags.PeriodNumberRestrictions == null || titleFlags.PeriodNumberRestrictions.Contains(titleInstance.PeriodNumber))
                && (titleFlags.CorrectionNumberRestrictions == null || titleFlags.CorrectionNumberRestrictions.Contains(titleInstance.CorrectionNumber))
                && (titleFlags.YearRestrictions == null || titleFlags.YearRestrictions.Contains(titleInstance.Year));
        }

        /// <summary>
        /// In reset mode the pattern's bits are cleared by ANDing with EnumParser.InverseEnum;
        /// otherwise they are ORed in. In both modes, a non-null restriction list overwrites the
        /// number with its first element, or with 0 when the list is empty.
        /// </summary>
        private TitleInstance ApplyFlags(TitleInstance titleInstance, TitleNormalizeInfo titleFlags, bool reset = false)
        {
            var result = titleInstance;
            if (reset)
            {
                result.Period &= EnumParser.InverseEnum(titleFlags.Period);
                result.PeriodModifiers &= EnumParser.InverseEnum(titleFlags.PeriodModifiers);
                result.FormModifiers &= EnumParser.InverseEnum(titleFlags.FormModifiers);
            }
            else
            {
                result.Period |= titleFlags.Period;
                result.PeriodModifiers |= titleFlags.PeriodModifiers;
                result.FormModifiers |= titleFlags.FormModifiers;
            }
            if (titleFlags.PeriodNumberRestrictions != null) result.PeriodNumber = titleFlags.PeriodNumberRestrictions.Count > 0 ? titleFlags.PeriodNumberRestrictions[0] : 0;
            if (titleFlags.CorrectionNumberRestrictions != null) result.CorrectionNumber = titleFlags.CorrectionNumberRestrictions.Count > 0 ? titleFlags.CorrectionNumberRestrictions[0] : 0;
            if (titleFlags.YearRestrictions != null) result.Year = titleFlags.YearRestrictions.Count > 0 ? titleFlags.YearRestrictions[0] : 0;
            return result;
        }

        /// <summary>
        /// Finds the Thursday in the week of 1 January (DayOfWeek counts from Sunday = 0), then
        /// steps from it by whole weeks and back three days to Monday. Example for 2020: 1 January
        /// is a Wednesday, so the first Thursday is 2 January, which is in week 1. weekNum drops to
        /// 0, and week 1 starts on 30 December 2019.
        /// </summary>
        private static DateTime FirstDateOfWeekIso8601(int year, int weekOfYear)
        {
            var jan1 = new DateTime(year, 1, 1);
            int daysOffset = (int)DayOfWeek.Thursday - (int)jan1.DayOfWeek;
            DateTime firstThursday = jan1.AddDays(daysOffset);
            int firstWeek = CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(firstThursday, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);

            int weekNum = weekOfYear;
            if (firstWeek <= 1) weekNum -= 1;

            return firstThursday.AddDays(weekNum * 7).AddDays(-3);
        }

        /// <summary>
        /// Ten-day blocks from 1 January: decade 1 starts on 1 January and decade 3 on 21 January.
        /// </summary>
        private static DateTime FirstDateOfDecade(int year, int decadeOfYear)
        {
            var jan1 = new DateTime(year, 1, 1);
            var decadeStart = jan1.AddDays((decadeOfYear - 1) * 10);

            return decadeStart;
        }

        /// <summary>
        /// These generic enum members all forward unchanged to EnumParser.
        /// </summary>
        public T ParseEnumFromBitsString<T>(string code, string exceptionMessage = null, bool checkSingle = false)
        {
            return EnumParser.ParseEnumFromBitsString<T>(code, exceptionMessage, checkSingle);
        }

        public bool TryParseEnumFromBitsString<T>(string code, out T value, bool checkSingle = false)
        {
            return EnumParser.TryParseEnumFromBitsString(code, out value, checkSingle);
        }

        public bool TryParseEnum<T>(string code, out T value, int numBase = 10, bool checkSingle = false)
        {
            return EnumParser.TryParseEnum(code, out value, numBase, checkSingle);
        }

        public bool TryParseEnum<T>(int code, out T value, bool checkSingle = false)
        {
            return EnumParser.TryParseEnum(code, out value, checkSingle);
        }

        public T InverseEnumNS<T>(T value)
        {
            return EnumParser.InverseEnumNS(value);
        }

        /// <summary>
        /// Проверка введённого периода на соответствие диапозонам для формы
        /// </summary>
        /// <param name="gfv">Тип отчёта</param>
        /// <param name="period"> Период</param>
        /// <returns>true - период найден и является подходящим, false - период не найден и не подходит</returns>
        public bool CheckPeriod(int gfv, string period)
        {
            // Получаем дескриптор для формы
            TitleDescription thDescription = formatProperties.GetTitleDescription(gfv);

            // The PERIOD value goes through the format properties to a code. An unparsable code
            // throws InvalidOperationException instead of returning false.
            string periodCode = formatProperties.GetCodeForPropertyValue(gfv, PropertyEnum.Period, period);
            PeriodsEnum formatPeriod;
            PeriodModifiersEnum periodModfier;
            int periodNumber;

            // Парсим полученный код
            ParsePeriodsString(periodCode, out formatPeriod, out periodModfier, out periodNumber);

            // Проверяем, соответствует ли период под данную форму
            PeriodsEnum formPeriod = thDescription.IsCumulative ? thDescription.Period | PeriodsEnum.Year : thDescription.Period;
            // Any shared period bit is enough. Cumulative forms also accept codes with the Year
            // bit, which matches the Year form that cumulative 4th-quarter titles take after
            // normalization.
            return (formPeriod & formatPeriod) != 0;
        }

        /// <summary>
        /// True when the parsed code has any of the Reorganization, LastPeriodForLikvidation or
        /// IntermidiateOrFinal modifiers. Throws when the code cannot be parsed.
        /// </summary>
        public bool IsLiquidation(int gfv, string period)
        {
            string periodCode = formatProperties.GetCodeForPropertyValue(gfv, PropertyEnum.Period, period);
            PeriodModifiersEnum periodModfier;
            PeriodsEnum formatPeriod;
            int periodNumber;

            // Парсим полученный код
            ParsePeriodsString(periodCode, out formatPeriod, out periodModfier, out periodNumber);

            bool liquidation = (periodModfier & PeriodModifiersEnum.Reorganization) != 0 ||
            (periodModfier & PeriodModifiersEnum.LastPeriodForLikvidation) != 0 ||
                (periodModfier & PeriodModifiersEnum.IntermidiateOrFinal) != 0;


            return liquidation;
        }
        /// <summary>
        /// Trims whitespace and leading zeros in each dash segment, so " 01 - 010 -0" becomes
        /// "1-10-". An all-zero segment becomes empty, which makes "0", "00" and "" equal.
        /// </summary>
        public static string NormalizeCode(string code)
        {
            var splitted = new List<string>(code.Split('-')).ConvertAll(c => c.Trim().TrimStart('0'));
            return string.Join("-", splitted.ToArray());
        }
    }
}
