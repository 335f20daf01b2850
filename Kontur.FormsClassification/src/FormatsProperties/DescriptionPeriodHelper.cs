/*
 * Turns reporting-period codes, dates and date ranges into human-readable Russian period
 * descriptions. Each public overload builds a TitleInstance holding the period kind, modifiers,
 * number and year. GetDescription then maps that instance to a period-type name through
 * GetPeriodType and looks up the matching item in a descriptions set through
 * formatProperties.GetCustomSetItem. FillTemplate substitutes the instance's values into that
 * item's "template" attribute. An empty string means no template was found or some placeholder
 * stayed unfilled, and most callers replace it with "период не определен".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Kontur.FormsClassification.Tools;
using Kontur.FormsClassification.Core;

namespace Kontur.FormsClassification.FormatsProperties
{
    public class DescriptionPeriodHelper : IDescriptionPeriodHelper
    {
        /// <summary>
        /// Name of the form property whose value selects which descriptions set GetDescription(int,
        /// …) searches.
        /// </summary>
        private const string descriptionBindingName = "descriptions-set";
        private const string descriptionsDataName = "descriptions";

        /// <summary>
        /// Lazy match of one {…} placeholder; FillTemplate uses it at the end to detect any
        /// placeholder left unreplaced.
        /// </summary>
        private readonly Regex argumentsDescriptionRegex = new Regex(@"\{(.*?)\}");
        /// <summary>
        /// Greedy, so the match runs from the first '[' to the last ']': in "a [b] c [d]" it
        /// captures "[b] c [d]" as one optional part.
        /// </summary>
        private readonly Regex optionalDescriptionRegex = new Regex(@"\[(.*)\]");

        private readonly IClassification classification;
        private readonly FormatProperties formatProperties;
        private readonly IPeriodCodesHelper periodCodesHelper;

        public DescriptionPeriodHelper(FormatProperties formatProperties, IClassification classification,
                                       IPeriodCodesHelper periodCodesHelper)
        {
            this.formatProperties = formatProperties;
            this.classification = classification;
            this.periodCodesHelper = periodCodesHelper;
        }

        /// <summary>
        /// Возвращает человекопонятное описание периода
        /// </summary>
        /// <param name="gfv">идентификатор версии бланка или формата</param>
        /// <param name="year">Год, в котором происходит звбор отчетности</param>
        /// <param name="period">Код или человекопонятная строка периода</param>
        /// <returns></returns>
        public string GetPeriodDescription(int gfv, int year, string period)
        {
            // With no year, a period that fails CheckPeriod is rejected at once; with a non-zero
            // year this check is skipped.
            if (year == 0 && !periodCodesHelper.CheckPeriod(gfv, period))
            {
                return "период не определен";
            }

            string description;
            // A ready-made description from the format properties wins over template lookup.
            if (formatProperties.TryGetUserFriendlyDescriptionForPropertyValue(gfv, PropertyEnum.Period, period, out description))
            {
                var yearStr = year == 0 ? "год не определен" : $"{year}";
                // For "год" the year goes first, so year 2020 gives "2020 год"; any other
                // description gets the year appended, as in "<description> 2020".
                return description == "год" ? yearStr + " " + description : description + " " + yearStr;
            }
            // Otherwise the period is converted to its code, parsed into a TitleInstance and
            // described by template.
            var code = formatProperties.GetCodeForPropertyValue(gfv, PropertyEnum.Period, period);

            var titleInstance = GetTitleInstance(gfv, year, code);
            var descriptionPeriod = GetDescription(gfv, titleInstance);

            // An empty template result still carries the year when known, e.g. "период не
            // определен 2020"; a filled description with year 0 gets ", год не определен".
            return string.IsNullOrEmpty(descriptionPeriod)
                ? "период не определен" + (year == 0 ? "" : $" {year}")
                : descriptionPeriod + (year == 0 ? ", год не определен" : "");
        }

        /// <summary>
        /// Возвращает человекопонятное описание периода
        /// </summary>
        /// <param name="gfv">идентификатор версии бланка или формата</param>
        /// <param name="date">Дата, рассчитанная ФЛК для выбора периода</param>
        /// <returns></returns>
        public string GetPeriodDescription(int gfv, DateTime date)
        {
            // Returns the template result as is, so it may be an empty string.
            var titleInstance = GetTitleInstance(gfv, date);
            var descriptionPeriod = GetDescription(gfv, titleInstance);

            return descriptionPeriod;
        }

        /// <summary>
        /// Возвращает человекопонятное описание периода без номера года
        /// </summary>
        /// <param name="gfv">идентификатор версии бланка или формата</param>
        /// <param name="period">Код или человекопонятная строка периода</param>
        /// <returns></returns>
        public string GetPeriodDescription(int gfv, string period)
        {
            // Year 0 means "no year": it triggers the CheckPeriod test and leaves {year} unfilled.
            return GetPeriodDescription(gfv, 0, period);
        }

        /// <summary>
        /// Возвращает человекопонятное описание произвольного периода
        /// </summary>
        /// <param name="gfv">идентификатор версии бланка или формата</param>
        /// <param name="periodBegin">начало произвольного периода</param>
        /// <param name="periodEnd">конец произвольного периода</param>
        /// <returns>человекопонятное описание произвольного периода</returns>
        public string GetPeriodDescription(int gfv, string periodBegin, string periodEnd)
        {
            DateTime dateBegin;
            var periodBeginIsDefined = DateParser.TryParse(periodBegin, out dateBegin);
            DateTime dateEnd;
            var periodEndIsDefined = DateParser.TryParse(periodEnd, out dateEnd);
            // The condition reduces to periodBeginIsDefined: a begin date is required and the end
            // date is optional.
            if (periodBeginIsDefined && periodEndIsDefined || periodBeginIsDefined)
            {
                var formInfo = formatProperties.GetTitleDescription(gfv);
                // Arbitrary ranges are described only for forms whose period flags include
                // OtherPeriods.
                if ((formInfo.Period & PeriodsEnum.OtherPeriods) == PeriodsEnum.OtherPeriods)
                {
                    if (!periodEndIsDefined)
                        dateEnd = DateTime.MaxValue;
                    if (dateBegin > dateEnd)
                        return "период не определен";
                    // Only Period is set, so Year is 0 and {year} is not substituted for arbitrary
                    // ranges.
                    var titleInstance = new TitleInstance { Period = formInfo.Period };
                    var descriptionPeriod = GetDescription(gfv, titleInstance, new DatePeriod(dateBegin, dateEnd));

                    return string.IsNullOrEmpty(descriptionPeriod)
                               ? "период не определен"
                               : descriptionPeriod;
                }
            }

            return "период не определен";
        }

        public string GetPeriodDescriptionByStimeCode(string year, string period, bool isCumulative = false)
        {
            // The cumulative flag only chooses which conversion section the period value is looked
            // up in.
            var sectionName = isCumulative ? "stat_cumulative_s_time" : "stat_s_time";
            var conversion = formatProperties.FormatPropertiesContainer.Conversions;
            string description;
            // The TryGet result is ignored; only a description different from string.Empty
            // short-circuits to ConcatDescriptionAndYear.
            conversion.TryGetUserFriendlyDescriptionForPropertyValue(sectionName, PropertyEnum.Period, period, out description);
            if (description != string.Empty)
                return ConcatDescriptionAndYear(description, year);

            var code = formatProperties.GetCodeForPropertyValue(sectionName, PropertyEnum.Period, period);
            // Code "0-0-0" has no template; with year "2021" the result is "неизвестный период,
            // 2021 год".
            if (code == "0-0-0")
                return string.IsNullOrEmpty(year) ? "неизвестный период" : "неизвестный период, " + year + " год";
            int yearInt;
            // An unparsable or empty year leaves yearInt at 0, so {year} stays unfilled in the
            // template.
            int.TryParse(year, out yearInt);
            var titleInstance = GetTitleInstance(code, yearInt);
            // Stime codes are described from the fixed set "stat" rather than from a form's bound
            // set.
            var descriptionPeriod = GetDescription("stat", titleInstance);

            return descriptionPeriod;
        }
        /// <summary>
        /// The set name comes from the form's "descriptions-set" property. A missing "template"
        /// attribute yields an empty template, which FillTemplate returns as an empty string.
        /// </summary>
        private string GetDescription(int gfv, TitleInstance titleInstance, DatePeriod datePeriod = null)
        {
            var period = GetPeriodType(titleInstance);
            if (period == null)
                return string.Empty;
            var descriptionsSet = classification.GetForm(gfv).Properties[descriptionBindingName];
            var periodDescriptionTemplates = formatProperties.GetCustomSetItem(descriptionsDataName, descriptionsSet, period, MatchDescriptionTemplate);
            if (periodDescriptionTemplates == null)
                return string.Empty;

            var decriptionTemplate = periodDescriptionTemplates.Attributes.ContainsKey("template") ? periodDescriptionTemplates.Attributes["template"] : string.Empty;

            return FillTemplate(decriptionTemplate, titleInstance, datePeriod);
        }

        /// <summary>
        /// Same as the gfv overload, but the caller names the descriptions set directly.
        /// </summary>
        private string GetDescription(string setName, TitleInstance titleInstance)
        {
            var period = GetPeriodType(titleInstance);
            if (period == null)
                return string.Empty;
            var periodDescriptionTemplates = formatProperties.GetCustomSetItem(descriptionsDataName, setName, period, MatchDescriptionTemplate);
            if (periodDescriptionTemplates == null)
                return string.Empty;

            var decriptionTemplate = periodDescriptionTemplates.Attributes.ContainsKey("template") ? periodDescriptionTemplates.Attributes["template"] : string.Empty;

            return FillTemplate(decriptionTemplate, titleInstance);
        }

        /// <summary>
        /// Fills placeholders according to the instance's period flags and returns an empty string
        /// if any {…} remains. Optional [..] parts are filled recursively first: a part whose
        /// placeholders cannot all be filled becomes empty, so the optional text disappears while
        /// the rest of the template survives.
        /// </summary>
        internal string FillTemplate(string template, TitleInstance titleInstance, DatePeriod datePeriod = null)
        {
            // Обработка опциональных частей шаблонов
            var optionalDescription = optionalDescriptionRegex.Match(template);
            if (optionalDescription.Success)
            {
                foreach (Capture match in optionalDescription.Captures)
                {
                    template = template.Replace(match.Value, FillTemplate(match.Value.Trim('[', ']'), titleInstance, datePeriod));
                }
            }

            // Год подставляется, только если он задан
            var result = template;
            // Year 0 or 9999 and above leaves {year} in place, which empties the whole result
            // unless it sits inside an optional part.
            if (titleInstance.Year != 0 && titleInstance.Year < 9999)
                result = template.Replace("{year}", titleInstance.Year.ToString());

            // Заполняем квартальный период
            if (titleInstance.IsQuarterly)
                result = result.Replace("{quarter}", GetStringPeriod(titleInstance.PeriodNumber));

            // Заполняем месячный период
            if (titleInstance.IsMonthly)
            {
                // Monthly placeholders draw on PeriodNumber and the TitleInstance month
                // formatters; placeholders the template does not use are simply not found.
                result = result.Replace("{month}", titleInstance.PeriodNumber.ToString());
                result = result.Replace("{monthName}", titleInstance.ToMonthString());
                result = result.Replace("{month1-month2}", titleInstance.ToCumulativeMonthString());
                result = result.Replace("{forCumulativeMonths}", titleInstance.ToForCumulativeMonthString());
            }

            // Заполнение декадного периода
            if (titleInstance.IsDecadly)
            {
                result = result.Replace("{decade}", titleInstance.PeriodNumber.ToString());
                // Decade and week bounds come from periodCodesHelper.BuildDatePeriod and are
                // written as dd.MM.yyyy.
                var period = periodCodesHelper.BuildDatePeriod(titleInstance);
                result = result.Replace("{startDecade}", period.Begin.ToString("dd.MM.yyyy"));
                result = result.Replace("{endDecade}", period.End.ToString("dd.MM.yyyy"));
            }

            // Заполняем недельный период
            if (titleInstance.IsWeekly)
            {
                result = result.Replace("{week}", titleInstance.PeriodNumber.ToString());
                var period = periodCodesHelper.BuildDatePeriod(titleInstance);
                result = result.Replace("{startWeek}", period.Begin.ToString("dd.MM.yyyy"));
                result = result.Replace("{endWeek}", period.End.ToString("dd.MM.yyyy"));
            }

            if (titleInstance.IsOnDate)
                result = result.Replace("{date}", titleInstance.Date.ToString("dd.MM.yyyy"));

            // Заполняем "{numberOfHalfyear}" полугодие
            if (titleInstance.IsHalfyear)
                result = result.Replace("{numberOfHalfyear}", titleInstance.PeriodNumber.ToString());

            // Range dates are filled only when a DatePeriod is passed, which happens only from the
            // begin/end overload.
            if (titleInstance.IsOtherPeriod && datePeriod != null)
            {
                result = result.Replace("{beginDate}", datePeriod.Begin.ToString("dd.MM.yyyy"));
                // An open end (MaxValue date) keeps {endDate} unfilled, so a template like "с
                // {beginDate}[ по {endDate}]" drops its bracketed tail.
                if (datePeriod.End.Date != DateTime.MaxValue.Date)
                    result = result.Replace("{endDate}", datePeriod.End.ToString("dd.MM.yyyy"));
            }

            //  Если все поля шаблона заполнены, возвращаем результат
            var remainParam = argumentsDescriptionRegex.Match(result);
            // If no placeholder is left, the Match fails and has zero captures, so the result is
            // returned. Any leftover, such as {quarter} in a monthly instance, gives an empty
            // string.
            return remainParam.Captures.Count == 0 ? result : string.Empty;
        }

        /// <summary>
        /// Преобразовать порядковый номер квартала в строки
        /// </summary>
        /// <param name="periodNumber">Порядковый номер квартала</param>
        /// <returns></returns>
        private string GetStringPeriod(int periodNumber)
        {
            // Quarter numbers 1–4 become Roman numerals, e.g. 3 → "III". Any other number gives an
            // empty string, so "{quarter}" is replaced by nothing.
            switch (periodNumber)
            {
                case 1:
                    return "I";
                case 2:
                    return "II";
                case 3:
                    return "III";
                case 4:
                    return "IV";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Определяет тип из titleInstance, необходимый для подбора шаблонов описания периода.
        /// </summary>
        /// <param name="titleInstance"></param>
        /// <returns></returns>
        /// <seealso cref="PeriodsEnum"/>
        /// <seealso cref="PeriodModifiersEnum"/>
        private string GetPeriodType(TitleInstance titleInstance)
        {
            // Order matters: other, yearly and half-year kinds are checked before quarterly, and
            // the liquidation modifier is consulted only when no period kind matched.
            if (titleInstance.IsOtherPeriod)
                return "other";

            if (titleInstance.IsYearly)
                return "year";

            if (titleInstance.IsHalfyear)
                return "numberOfHalfyear";

            if (titleInstance.IsQuarterly)
            {
                // Cumulative quarters name the accumulated span: quarter 4 → "year", 3 →
                // "ninemonth", 2 → "halfyear"; quarter 1, or any non-cumulative quarter, stays
                // "quarter".
                if ((titleInstance.PeriodModifiers & PeriodModifiersEnum.Cumulative) == PeriodModifiersEnum.Cumulative)
                    if (titleInstance.PeriodNumber == 4)
                        return "year";
                if ((titleInstance.PeriodModifiers & PeriodModifiersEnum.Cumulative) == PeriodModifiersEnum.Cumulative)
                    if (titleInstance.PeriodNumber == 3)
                        return "ninemonth";
                if ((titleInstance.PeriodModifiers & PeriodModifiersEnum.Cumulative) == PeriodModifiersEnum.Cumulative)
                    if (titleInstance.PeriodNumber == 2)
                        return "halfyear";
                return "quarter";
            }

            if (titleInstance.IsMonthly)
            {
                if ((titleInstance.PeriodModifiers & PeriodModifiersEnum.Cumulative) == PeriodModifiersEnum.Cumulative)
                    return "monthlyAndCumulative";
                return "month";
            }

            if (titleInstance.IsDecadly)
                return "decade";

            if (titleInstance.IsWeekly)
                return "week";

            if (titleInstance.IsOnDate)
                return "date";

            if ((titleInstance.PeriodModifiers & PeriodModifiersEnum.LastPeriodForLikvidation)
                == PeriodModifiersEnum.LastPeriodForLikvidation)
                return "lastPeriod";

            // Null makes both GetDescription overloads return an empty string.
            return null;
        }

        /// <summary>
        /// Picks the first set item whose "name" attribute equals the period-type name; a null list
        /// gives null.
        /// </summary>
        private SetItem MatchDescriptionTemplate(List<SetItem> setItems, string periodName)
        {
            return setItems?.FirstOrDefault(s => s.Attributes["name"] == periodName);
        }
		
        /// <summary>
        /// Разбирает код отчетного периода (1-2-3 или 1-2) на период (квартал, год, месяц и так далее), модификатор (кумулятивный)
        /// и номер (1 квартал, сентябрь, первое полугодие). Для кода "0-0-0" годового формата выставляет годовой период.
        /// </summary>
        /// <param name="gfv">Номер формата</param>
        /// <param name="year">Год</param>
        /// <param name="periodCode">Код отчетного периода</param>
        private TitleInstance GetTitleInstance(int gfv, int year, string periodCode)
        {
            var titleInstance = new TitleInstance {Year = year};

            PeriodParser.ParsePeriodsString(periodCode, out titleInstance.Period, out titleInstance.PeriodModifiers,
                                            out titleInstance.PeriodNumber);

            // "0-0-0" is forced to a yearly period only for yearly forms; otherwise the parsed
            // values stand.
            if (periodCode == "0-0-0")
            {
                if (formatProperties.GetTitleDescription(gfv).IsYearly)
                    titleInstance.Period = PeriodsEnum.Year;
            }

            return titleInstance;
        }

        private TitleInstance GetTitleInstance(int gfv, DateTime date)
        {
            // The form's Date property value, read with an empty code, names the period kind as a
            // bits string; an empty value means a plain on-date period.
            var value = formatProperties.GetValueForPropertyCode(gfv, PropertyEnum.Date, string.Empty);
            var periodsEnum = string.IsNullOrEmpty(value)
                                  ? PeriodsEnum.Date
                                  : EnumParser.ParseEnumFromBitsString<PeriodsEnum>(value,
                                                                                    "Not able to parse periods from string '{0}'",
                                                                                    false);
            var periodNumber = 0;
            // Month and quarter numbers come from the date: August (8) gives month 8 or quarter
            // (8-1)/3+1 = 3. Other kinds keep PeriodNumber 0.
            if (periodsEnum == PeriodsEnum.Month)
                periodNumber = date.Month;
            if (periodsEnum == PeriodsEnum.Quarter)
                periodNumber = (date.Month - 1) / 3 + 1;

            return new TitleInstance {Date = date, Period = periodsEnum, Year = date.Year, PeriodNumber = periodNumber};
        }

        /// <summary>
        /// Plain parse with no "0-0-0" special case; year defaults to 0.
        /// </summary>
        private TitleInstance GetTitleInstance(string periodCode, int year = 0)
        {
            var titleInstance = new TitleInstance {Year = year};
            PeriodParser.ParsePeriodsString(periodCode, out titleInstance.Period, out titleInstance.PeriodModifiers,
                                            out titleInstance.PeriodNumber);
            return titleInstance;
        }
        /// <summary>
        /// Example: "I квартал" with year "2021" gives "I квартал, 2021 год"; an empty year leaves
        /// the description alone.
        /// </summary>
        private static string ConcatDescriptionAndYear(string description, string year = "") =>
            string.IsNullOrEmpty(year) ? description : description + ", " + year + " год";
    }
}
