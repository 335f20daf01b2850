/*
 * Holds one DC type with its last-change date range and timestamp range. Equality covers all five
 * properties, so equal parameter sets compare and hash alike.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList
{
    public class RequestDocflowsListJobParameters : IEquatable<RequestDocflowsListJobParameters>
    {
        public DCType DCType { get; set; }
        public DateTime? LastChangeDateTimeUTCFrom { get; set; }
        public DateTime? LastChangeDateTimeUTCTo { get; set; }
        public string TimestampFrom { get; set; }
        public string TimestampTo { get; set; }

        public bool Equals(RequestDocflowsListJobParameters other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Nullable DateTime.Equals treats two nulls as equal, and string == compares content,
            // so two entries with the same DCType and all-null bounds are equal.
            return DCType == other.DCType && LastChangeDateTimeUTCFrom.Equals(other.LastChangeDateTimeUTCFrom) && LastChangeDateTimeUTCTo.Equals(other.LastChangeDateTimeUTCTo) && TimestampFrom == other.TimestampFrom && TimestampTo == other.TimestampTo;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The exact runtime type is required, so an instance of a derived class never equals a
            // base instance.
            if (obj.GetType() != GetType())
                return false;
            return Equals((RequestDocflowsListJobParameters)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplication wrap on overflow instead of throwing. Each step
            // computes hash times 397 and then XORs in the next field. Null strings contribute 0,
            // in line with Equals treating two nulls as equal.
            unchecked
            {
                int hashCode = (int)DCType;
                hashCode = hashCode * 397 ^ LastChangeDateTimeUTCFrom.GetHashCode();
                hashCode = hashCode * 397 ^ LastChangeDateTimeUTCTo.GetHashCode();
                hashCode = hashCode * 397 ^ (TimestampFrom != null ? TimestampFrom.GetHashCode() : 0);
                hashCode = hashCode * 397 ^ (TimestampTo != null ? TimestampTo.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
