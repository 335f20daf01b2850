/*
 * Holds the three flag sets that a form allows. It answers per-kind questions by testing one bit
 * each, so a single description can allow several period kinds at once.
 */
namespace Kontur.FormsClassification.FormatsProperties
{
    /// <summary>
    /// What titles a form allows: its period kinds, period modifiers and form modifiers (from the
    /// form's "periods", "period-modifiers" and "form-modifiers" properties).
    /// </summary>
    public class TitleDescription
    {
        public TitleDescription(PeriodsEnum period, PeriodModifiersEnum periodModifiers, FormModifiersEnum formModifiers)
        {
            Period = period;
            PeriodModifiers = periodModifiers;
            FormModifiers = formModifiers;
        }

        public PeriodsEnum Period { get; }
        public PeriodModifiersEnum PeriodModifiers { get; }
        public FormModifiersEnum FormModifiers { get; }

        /// <summary>
        /// Each check tests one flag bit. For example, a Period of Year|Quarter makes both IsYearly
        /// and IsQuarterly true, while IsMonthly stays false.
        /// </summary>
        public bool IsYearly => (Period & PeriodsEnum.Year) != 0;
        public bool IsHalfyear => (Period & PeriodsEnum.Halfyear) != 0;
        public bool IsQuarterly => (Period & PeriodsEnum.Quarter) != 0;
        public bool IsMonthly => (Period & PeriodsEnum.Month) != 0;
        public bool IsDecadly => (Period & PeriodsEnum.Decade) != 0;
        public bool IsWeekly => (Period & PeriodsEnum.Week) != 0;
        public bool IsOnDate => (Period & PeriodsEnum.Date) != 0;
        /// <summary>
        /// Cumulative is read from PeriodModifiers, not from Period.
        /// </summary>
        public bool IsCumulative => (PeriodModifiers & PeriodModifiersEnum.Cumulative) != 0;
    }
}
