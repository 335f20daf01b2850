namespace Kontur.FormsClassification.FormatsProperties
{
    using System;

    /// <summary>
    /// A concrete title of a report: period kind and modifiers, period number, year, correction
    /// number and, for forms "на дату", the date. Fields, so parsers can fill them through out.
    /// </summary>
    public struct TitleInstance
    {
        public PeriodsEnum Period;
        public PeriodModifiersEnum PeriodModifiers;
        public FormModifiersEnum FormModifiers;
        public int PeriodNumber;
        public int Year;
        public int CorrectionNumber;
        public DateTime Date;

        public TitleInstance(PeriodsEnum period, PeriodModifiersEnum periodModifiers, FormModifiersEnum formModifiers,
            int periodNumber, int year, int correctionNumber, DateTime date)
        {
            Period = period;
            PeriodModifiers = periodModifiers;
            FormModifiers = formModifiers;
            PeriodNumber = periodNumber;
            Year = year;
            CorrectionNumber = correctionNumber;
            Date = date;
        }

        public bool IsYearly => (Period & PeriodsEnum.Year) != 0;
        public bool IsHalfyear => (Period & PeriodsEnum.Halfyear) != 0;
        public bool IsQuarterly => (Period & PeriodsEnum.Quarter) != 0;
        public bool IsMonthly => (Period & PeriodsEnum.Month) != 0;
        public bool IsDecadly => (Period & PeriodsEnum.Decade) != 0;
        public bool IsWeekly => (Period & PeriodsEnum.Week) != 0;
        public bool IsOtherPeriod => (Period & PeriodsEnum.OtherPeriods) != 0;
        public bool IsOnDate => (Period & PeriodsEnum.Date) != 0;
        public bool IsCumulative => (PeriodModifiers & PeriodModifiersEnum.Cumulative) != 0;

        /// <summary>
        /// The period code "modifiers-period-number", both flag sets in binary, e.g. "1-10-3" for
        /// nine months of a cumulative quarterly form.
        /// </summary>
        public string ToPeriodString()
        {
            return Convert.ToString((int)PeriodModifiers, 2) + "-" + Convert.ToString((int)Period, 2) + "-" + PeriodNumber;
        }

        public string ToMonthString()
        {
            return Dictionaries.MonthsNames.TryGetValue(PeriodNumber, out var name) ? name : string.Empty;
        }

        public string ToCumulativeMonthString()
        {
            return Dictionaries.CumulativeMonthsNames.TryGetValue(PeriodNumber, out var name) ? name : string.Empty;
        }

        public string ToForCumulativeMonthString()
        {
            var months = ToCumulativeMonthString();
            return months.Length == 0 ? months : "за " + months;
        }
    }
}
