/*
 * Converts between TitleInstance period data and SimplePeriod, returning null instead of throwing
 * for unsupported period kinds or invalid numbers.
 */
using Kontur.FormsClassification.FormatsProperties;

namespace Kontur.FormsClassification.Core.Periods
{
    public static class TitleInstanceConverter
    {
        public static SimplePeriod TryConvertToSimplePeriod(TitleInstance titleInstance)
        {
            return TryConvertToSimplePeriod(titleInstance.Period, titleInstance.PeriodNumber, titleInstance.Year);
        }

        public static TitleInstance ConvertToTitleInstance(SimplePeriod simplePeriod)
        {
            // A yearly period is written with period number 0, while other units keep their
            // number. Both modifiers are set to their null values, and the two trailing arguments
            // are 0 and default.
            return new TitleInstance(simplePeriod.PeriodUnit.ToPeriodsEnum(), PeriodModifiersEnum.NullPeriodModifier, FormModifiersEnum.NullFormModifier,
                simplePeriod.PeriodUnit == PeriodUnit.Year ? 0 : simplePeriod.PeriodNumber, simplePeriod.Year, 0, default);
        }

        internal static SimplePeriod TryConvertToSimplePeriod(PeriodsEnum period, int periodNumber, int year)
        {
            try
            {
                switch (period)
                {
                    case PeriodsEnum.Month:
                        return new SimplePeriod(PeriodUnit.Month, periodNumber, year);
                    case PeriodsEnum.Quarter:
                        return new SimplePeriod(PeriodUnit.Quarter, periodNumber, year);
                    case PeriodsEnum.Halfyear:
                        return new SimplePeriod(PeriodUnit.HalfYear, periodNumber, year);
                    case PeriodsEnum.Year:
                        // The incoming number is ignored for years, so the 0 written by
                        // ConvertToTitleInstance reads back as 1.
                        return new SimplePeriod(PeriodUnit.Year, 1, year);
                }
            }
            catch (System.ArgumentException)
            {
                // An ArgumentException, or a subclass such as ArgumentOutOfRangeException, thrown
                // while building the SimplePeriod becomes null.
                return null;
            }
            // Reached for any period value other than the four single kinds, such as a combination
            // of flags.
            return null;
        }
    }
}
