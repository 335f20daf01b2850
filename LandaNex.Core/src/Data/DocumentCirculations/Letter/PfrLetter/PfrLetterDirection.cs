/*
 * Two-valued direction of a letter, compared by its text rather than by reference, so an instance
 * built by NHibernate equals the matching static one. Create picks the direction from a package's
 * circulation type. The equality members and operators all end in the same string comparison.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter
{
    public class PfrLetterDirection : IEquatable<PfrLetterDirection>
    {
        public static readonly PfrLetterDirection ToUpfr = new PfrLetterDirection("ToUpfr");
        public static readonly PfrLetterDirection FromUpfr = new PfrLetterDirection("FromUpfr");

        private readonly string direction;

        [OnlyForNHibernate]
        private PfrLetterDirection()
        {
        }

        private PfrLetterDirection(string direction)
        {
            this.direction = direction;
        }

        public bool Equals(PfrLetterDirection obj)
        {
            if(ReferenceEquals(obj, null))
                return false;
            if(ReferenceEquals(this, obj))
                return true;
            return Equals(obj.direction, direction);
        }

        public static PfrLetterDirection Create(Package package)
        {
            // Only the exact, case-sensitive type "OrganizationToPFRLetter" gives ToUpfr; every
            // other value, null included, gives FromUpfr.
            return package.DCType == "OrganizationToPFRLetter" ? ToUpfr : FromUpfr;
        }

        public override string ToString()
        {
            return direction;
        }

        public override bool Equals(object obj)
        {
            if(ReferenceEquals(null, obj)) return false;
            if(ReferenceEquals(this, obj)) return true;
            // An exact type check, so an instance of a derived class is never equal to a
            // PfrLetterDirection.
            if(obj.GetType() != typeof (PfrLetterDirection)) return false;
            return Equals((PfrLetterDirection) obj);
        }

        public override int GetHashCode()
        {
            // An instance without direction text, as the parameterless constructor leaves it,
            // hashes to 0.
            return direction == null ? 0 : direction.GetHashCode();
        }

        public static bool operator ==(PfrLetterDirection left, PfrLetterDirection right)
        {
            // object.Equals deals with nulls before calling the virtual Equals: two nulls are
            // equal, and a null against a value is not.
            return Equals(left, right);
        }

        public static bool operator !=(PfrLetterDirection left, PfrLetterDirection right)
        {
            return !Equals(left, right);
        }
    }
}
