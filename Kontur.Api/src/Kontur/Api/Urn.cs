using System;

namespace Kontur.Api
{
    /// <summary>
    /// A uniform resource name such as "urn:error:checktasks"; two URNs are equal when their text is,
    /// ignoring case.
    /// </summary>
    public sealed class Urn : IEquatable<Urn>
    {
        public Urn(string value)
        {
            this.value = value;
        }

        /// <summary>
        /// The URN one level below this one: "urn:error" with "checktasks" gives "urn:error:checktasks".
        /// </summary>
        public Urn CreateChild(string name)
        {
            return new Urn(value + Separator + name);
        }

        public bool Equals(Urn other)
        {
            return !ReferenceEquals(other, null) && string.Equals(value, other.value, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Urn);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(value);
        }

        public override string ToString()
        {
            return value;
        }

        public static bool operator ==(Urn left, Urn right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(Urn left, Urn right)
        {
            return !(left == right);
        }

        private const char Separator = ':';
        private readonly string value;
    }
}
