/*
 * Immutable header name and value pair with value equality over both strings, so headers can be
 * compared and used as hash keys.
 */
using System;

namespace KE.API.Auth.Common
{
    /// <summary>
    /// Auth request's header
    /// </summary>
    public class AuthorizationHeader : IEquatable<AuthorizationHeader>
    {
        public AuthorizationHeader(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public string Value { get; }

        /// <summary>
        /// Equal when Name and Value both match by ordinal string comparison; null on both sides
        /// counts as a match.
        /// </summary>
        public bool Equals(AuthorizationHeader other)
        {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return string.Equals(Name, other.Name) && string.Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The exact runtime type must match, so a derived header never equals a base one.
            if (obj.GetType() != GetType())
                return false;
            return Equals((AuthorizationHeader) obj);
        }

        public override int GetHashCode()
        {
            // Combines the same two fields that Equals compares, so equal headers always get equal
            // hashes; null fields contribute zero.
            unchecked
            {
                return ((Name != null ? Name.GetHashCode() : 0)*397) ^ (Value != null ? Value.GetHashCode() : 0);
            }
        }
    }
}
