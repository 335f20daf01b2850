using System;

namespace Kontur.FormsClassification.Core.Periods
{
    public class SimplePeriod
    {
        /// <summary>
        /// Validates the arguments before assigning any property, so an invalid combination throws
        /// and no instance is created.
        /// </summary>
        public SimplePeriod(PeriodUnit periodUnit, int periodNumber, int year)
        {
            CheckConstructorArguments(periodUnit, periodNumber, year);

            PeriodUnit = periodUnit;
            PeriodNumber = periodNumber;
            Year = year;
        }

        public PeriodUnit PeriodUnit { get; }
        public int PeriodNumber { get; }
        public int Year { get; }

        /// <summary>
        /// Returns an inclusive UTC date range: the start is the first day of the year moved
        /// forward by (PeriodNumber - 1) unit lengths, and the end is one unit later minus one day,
        /// the period's last day. For a unit lasting three months, period 2 runs from the first day
        /// of month 4 to the last day of month 6. When isCumulative is true, the range starts on
        /// the first day of the year instead.
        /// </summary>
        internal DatePeriod ToDatePeriod(bool isCumulative)
        {
            var yearStartDate = new DateTime(Year, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            var periodStartDate = yearStartDate.AddMonths((PeriodNumber - 1) * PeriodUnit.DurationInMonths());
            var periodEndDate = periodStartDate.AddMonths(PeriodUnit.DurationInMonths()).AddDays(-1);
            return new DatePeriod(isCumulative ? yearStartDate : periodStartDate, periodEndDate);
        }

        public SimplePeriod GetPrevious()
        {
            // Period 1 wraps to the last period of the previous year, the number given by
            // QuantityPerYear.
            var previousQuarter = PeriodNumber - 1;
            return previousQuarter > 0
                       ? new SimplePeriod(PeriodUnit, previousQuarter, Year)
                       : new SimplePeriod(PeriodUnit, PeriodUnit.QuantityPerYear(), Year - 1);
        }

        private static void CheckConstructorArguments(PeriodUnit periodUnit, int periodNumber, int year)
        {
            const int periodNumberMinValue = 1;
            var periodNumberMaxValue = periodUnit.QuantityPerYear();
            // Valid numbers run from 1 to the unit's QuantityPerYear, inclusive on both ends.
            if (periodNumber < periodNumberMinValue || periodNumber > periodNumberMaxValue)
                throw new ArgumentException(
                    $"'{nameof(periodNumber)}' for '{periodUnit}' should be in [{periodNumberMinValue}, {periodNumberMaxValue}] range but was '{periodNumber}'");

            if (year < 0)
                throw new ArgumentException($"'{nameof(year)}' should be non-negative");
        }

        protected bool Equals(SimplePeriod other)
        {
            return PeriodUnit == other.PeriodUnit && PeriodNumber == other.PeriodNumber && Year == other.Year;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so a derived instance never equals a base
            // instance with the same values.
            if (obj.GetType() != GetType()) return false;
            return Equals((SimplePeriod)obj);
        }

        public override int GetHashCode()
        {
            // Uses the same three fields as Equals, so equal periods get equal hashes; overflow
            // wraps instead of throwing.
            unchecked
            {
                var hashCode = (int)PeriodUnit;
                hashCode = (hashCode * 397) ^ PeriodNumber;
                hashCode = (hashCode * 397) ^ Year;
                return hashCode;
            }
        }

        public static bool operator ==(SimplePeriod left, SimplePeriod right)
        {
            // The static object.Equals handles null on either side before calling the overridden
            // Equals.
            return Equals(left, right);
        }

        public static bool operator !=(SimplePeriod left, SimplePeriod right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            return $"{PeriodNumber} {PeriodUnit} {Year}";
        }
    }
}
