/*
 * Holds a parsed period kind, period number and modifier flags, and decides whether they fit a
 * form's period and modifiers or a given SimplePeriod.
 */
using Kontur.FormsClassification.FormatsProperties;

namespace Kontur.FormsClassification.Core.Periods
{
    public class PeriodDescriptor
    {
        internal PeriodDescriptor(
            PeriodModifiersEnum periodModifiers,
            PeriodsEnum period,
            int periodNumber)
        {
            PeriodModifiers = periodModifiers;
            Period = period;
            PeriodNumber = periodNumber;
        }

        public PeriodModifiersEnum PeriodModifiers { get; }

        public PeriodsEnum Period { get; }

        public int PeriodNumber { get; }

        /// <summary>
        /// On failure, descriptor is set to null and false is returned.
        /// </summary>
        internal static bool TryParse(string serializedDescriptor, out PeriodDescriptor descriptor)
        {
            if (PeriodParser.TryParsePeriodsString(serializedDescriptor, out var period, out var periodModifiers, out var periodNumber))
            {
                descriptor = new PeriodDescriptor(periodModifiers, period, periodNumber);
                return true;
            }
            else
            {
                descriptor = null;
                return false;
            }
        }

        internal bool IsSuitableFor(PeriodsEnum formPeriod, PeriodModifiersEnum formPeriodModifiers)
        {
            return IsSuitablePeriod(Period, formPeriod)
                   && IsSuitablePeriodModifiers(PeriodModifiers, formPeriodModifiers);
        }

        internal bool IsSuitableFor(SimplePeriod simplePeriod)
        {
            // Matches by round trip: the descriptor is converted with the period's own year, and
            // the result is compared with simplePeriod using SimplePeriod's == operator.
            return TitleInstanceConverter.TryConvertToSimplePeriod(Period, PeriodNumber, simplePeriod.Year) == simplePeriod;
        }

        private static bool IsSuitablePeriod(PeriodsEnum descriptorPeriod, PeriodsEnum formPeriod)
        {
            // The flags only need to overlap, so any shared bit is enough.
            return (descriptorPeriod & formPeriod) != 0;
        }

        private static bool IsSuitablePeriodModifiers(PeriodModifiersEnum descriptorPeriodModifiers, PeriodModifiersEnum formPeriodModifiers)
        {
            // The lowest modifier bit must be equal on both sides, so descriptor 3 against form 2
            // fails here.
            if (((int)descriptorPeriodModifiers & 1) != ((int)formPeriodModifiers & 1))
            {
                return false;
            }

            // Every descriptor flag must also be set on the form. Descriptor 2 against form 6
            // gives 2 & ~6 = 0, so it fits, while descriptor 4 against form 2 does not.
            return (descriptorPeriodModifiers & ~formPeriodModifiers) == 0;
        }
    }
}
