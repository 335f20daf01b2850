/*
 * Pairs an Inn with a Kpp on top of a two-item tuple, storing a missing Kpp as an empty string. A
 * 12-character Inn marks an individual; for such values, equality, hashing and the short string
 * use the Inn alone, while other values defer to the base tuple. ParseFrom reads the hyphen-joined
 * form.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public class InnKpp : LandaNexTuple<string, string>, IEquatable<InnKpp>
    {
        public InnKpp([NotNull] string inn, [CanBeNull] string kpp = null)
            : base(inn, kpp ?? string.Empty)
        {
            if (inn == null)
                throw new ArgumentNullException("inn");
        }

        public bool Equals(InnKpp other)
        {
            if (ReferenceEquals(null, other))
                return false;
            // Two individuals with the same Inn are equal whatever their Kpp. GetHashCode hashes
            // the Inn alone for them, which keeps the two consistent.
            if (IsIndividual && other.IsIndividual)
                return Equals(Inn, other.Inn);
            return base.Equals(other);
        }

        public string ToShortString()
        {
            if (IsIndividual)
                return Inn;
            return ToString();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            return Equals(obj as InnKpp);
        }

        public override int GetHashCode()
        {
            if (IsIndividual)
                return Inn.GetHashCode();
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return TextHelper.Join("-", Inn, Kpp);
        }
        
        public static InnKpp ParseFrom(string subjectIdString)
        {
            string inn = string.Empty;
            string kpp = string.Empty;
            if (!string.IsNullOrEmpty(subjectIdString))
            {
                // Only the first two hyphen-separated parts are used: 1234567894-123456789-x gives
                // Inn 1234567894 and Kpp 123456789. Null or empty input gives an empty Inn.
                var innKpp = subjectIdString.Split('-');
                inn = innKpp[0];
                kpp = innKpp.Length > 1 
                          ? innKpp[1] 
                          : string.Empty;
            }
            return new InnKpp(inn, kpp);
        }

        public bool IsIndividual { get { return Inn.Length == 12; } }

        [NotNull] 
        public string Inn
        {
            get { return Item1; }
        }

        [NotNull] 
        public string Kpp
        {
            get { return Item2; }
        }
    }
}
