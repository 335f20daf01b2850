/*
 * Date range with mutable Begin and End that counts as equal to another when both dates match;
 * equality, hashing and the == operators all build on the typed Equals.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data
{
    public class LandaNexDatePeriod : IEquatable<LandaNexDatePeriod>
    {
        public LandaNexDatePeriod()
        {
        }

        public LandaNexDatePeriod(DateTime begin, DateTime end)
        {
            Begin = begin;
            End = end;
        }

        public bool Equals(LandaNexDatePeriod datePeriod)
        {
            if ((object)datePeriod == null)
                return false;
            if (ReferenceEquals(this, datePeriod))
                return true;
            if (!datePeriod.Begin.Equals(Begin))
                return false;
            return datePeriod.End.Equals(End);
        }

        public override string ToString()
        {
            return $"Begin:{Begin.ToString("d", System.Globalization.CultureInfo.InvariantCulture)};End:{End.ToString("d", System.Globalization.CultureInfo.InvariantCulture)}.";
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires the exact runtime type, so an instance of a derived class never equals a
            // LandaNexDatePeriod through this overload.
            return obj.GetType() == typeof(LandaNexDatePeriod) && Equals((LandaNexDatePeriod)obj);
        }

        /// <summary>
        /// Multiplying Begin's hash by 397 before the XOR keeps swapped dates from cancelling out,
        /// and unchecked lets the product wrap around. Changing Begin or End changes the hash, so
        /// don't modify a period while it is used as a dictionary key.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var result = Begin.GetHashCode() * 397;
                result = result ^ End.GetHashCode();
                return result;
            }
        }

        /// <summary>
        /// Goes through the static object.Equals, so two nulls compare equal and a single null does
        /// not.
        /// </summary>
        public static bool operator ==(LandaNexDatePeriod left, LandaNexDatePeriod right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(LandaNexDatePeriod left, LandaNexDatePeriod right)
        {
            return !Equals(left, right);
        }

        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
    }
}
