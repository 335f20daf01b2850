/*
 * Translates a PeriodUnit into its count per year, its PeriodsEnum flag and its length in months;
 * any other unit value throws ArgumentOutOfRangeException.
 */
using System;
using Kontur.FormsClassification.FormatsProperties;

namespace Kontur.FormsClassification.Core.Periods
{
    internal static class PeriodUnitExtensions
    {
        /// <summary>
        /// Month gives 12, Quarter 4, HalfYear 2 and Year 1, so the count times the duration in
        /// months is always 12.
        /// </summary>
        public static int QuantityPerYear(this PeriodUnit unit)
        {
            switch (unit)
            {
                case PeriodUnit.Month:
                    return 12;
                case PeriodUnit.Quarter:
                    return 4;
                case PeriodUnit.HalfYear:
                    return 2;
                case PeriodUnit.Year:
                    return 1;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit), unit, null);
            }
        }

        public static PeriodsEnum ToPeriodsEnum(this PeriodUnit unit)
        {
            switch (unit)
            {
                case PeriodUnit.Month:
                    return PeriodsEnum.Month;
                case PeriodUnit.Quarter:
                    return PeriodsEnum.Quarter;
                case PeriodUnit.HalfYear:
                    // HalfYear maps to PeriodsEnum.Halfyear; the other three units map to the
                    // members of the same name.
                    return PeriodsEnum.Halfyear;
                case PeriodUnit.Year:
                    return PeriodsEnum.Year;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit), unit, null);
            }
        }

        /// <summary>
        /// Derived from the count per year: Quarter gives 12 / 4 = 3 and HalfYear gives 12 / 2 = 6.
        /// An unknown unit throws from QuantityPerYear.
        /// </summary>
        public static int DurationInMonths(this PeriodUnit unit)
            => 12 / QuantityPerYear(unit);
    }
}
