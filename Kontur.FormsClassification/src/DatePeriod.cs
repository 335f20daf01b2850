/*
 * Represents an immutable span of whole calendar days: both ends are truncated to midnight, and
 * equality and hashing depend only on those two dates.
 */
using System;

namespace Kontur.FormsClassification
{
    public class DatePeriod : IEquatable<DatePeriod>
    {
        public DatePeriod(DatePeriod reportingPeriod)
        {
            if (reportingPeriod == null)
                throw new ArgumentNullException(nameof(reportingPeriod));
            Begin = reportingPeriod.Begin.Date;
            End = reportingPeriod.End.Date;
        }

        public DatePeriod(DateTime begin, DateTime end)
        {
            // Only dates are compared, so equal dates are accepted as a single-day period even
            // when begin's time of day is later than end's.
            if (begin.Date > end.Date)
                throw new ArgumentException($"'{nameof(end)}' must be greater than '{nameof(begin)}'");
            Begin = begin.Date;
            End = end.Date;
        }

        public DateTime Begin { get; }

        public DateTime End { get; }

        public bool Equals(DatePeriod datePeriod)
        {
            if (ReferenceEquals(datePeriod, null)) return false;
            if (ReferenceEquals(this, datePeriod)) return true;
            return datePeriod.Begin.Equals(Begin) && datePeriod.End.Equals(End);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type match is required, so an instance of a derived type never equals a
            // base instance here.
            if (obj.GetType() != typeof(DatePeriod)) return false;
            return Equals((DatePeriod) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Overflow from the multiplication wraps instead of throwing.
                return (Begin.GetHashCode() * 397) ^ End.GetHashCode();
            }
        }

        public override string ToString() =>
            $"Begin:{Begin.ToShortDateString()};End:{End.ToShortDateString()}.";

        /// <summary>
        /// The static object.Equals treats two nulls as equal and one null as unequal before
        /// calling the override.
        /// </summary>
        public static bool operator ==(DatePeriod left, DatePeriod right) => Equals(left, right);
        public static bool operator !=(DatePeriod left, DatePeriod right) => !Equals(left, right);
    }
}
