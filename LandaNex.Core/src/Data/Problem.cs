/*
 * Value object for a warning or error message, optionally tied to an IPfrBunchDescriptor. Equality
 * and hashing use only Message and Type, so two problems that differ only in PfrBunch compare
 * equal, and the operators rely on the same comparison.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class Problem : IEquatable<Problem>
    {
        public Problem([NotNull] string message, ProblemType type, IPfrBunchDescriptor pfrBunch = null)
        {
            // A null message throws ArgumentNullException, while a null pfrBunch is allowed.
            if(message == null)
                throw new ArgumentNullException(nameof(message));
            Message = message;
            Type = type;
            PfrBunch = pfrBunch;
        }

        [CanBeNull]
        public IPfrBunchDescriptor PfrBunch { get; private set; }

        [NotNull]
        public string Message { get; private set; }

        public ProblemType Type { get; private set; }

        public bool Equals(Problem other)
        {
            if(other == null)
                return false;
            if(ReferenceEquals(this, other))
                return true;
            return Equals(other.Message, Message) && Equals(other.Type, Type);
        }

        public static Problem CreateWarning(string message, IPfrBunchDescriptor pfrBunch = null)
        {
            return new Problem(message, ProblemType.Warning, pfrBunch);
        }

        public static Problem CreateError(string message, IPfrBunchDescriptor pfrBunch = null)
        {
            return new Problem(message, ProblemType.Error, pfrBunch);
        }

        public override bool Equals(object obj)
        {
            if(obj == null)
                return false;
            if(ReferenceEquals(this, obj))
                return true;
            // Exact type check: an instance of a subclass never equals a Problem, even with the
            // same message and type.
            if(obj.GetType() != typeof(Problem))
                return false;
            return Equals((Problem)obj);
        }

        // ReSharper disable once NonReadonlyMemberInGetHashCode
        public override int GetHashCode()
        {
            // Combines the message hash multiplied by 397 with the type hash by XOR, covering the
            // same fields that Equals compares.
            return (Message.GetHashCode() * 397) ^ Type.GetHashCode();
        }

        public static bool operator ==(Problem left, Problem right)
        {
            // Uses object.Equals, which returns true for two nulls, false when one side is null,
            // and otherwise calls the override.
            return Equals(left, right);
        }

        public static bool operator !=(Problem left, Problem right)
        {
            return !Equals(left, right);
        }
    }
}
