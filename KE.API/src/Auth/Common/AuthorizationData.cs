/*
 * Immutable pair of a token and a session id, either of which may be null, with value equality
 * over both strings.
 */
using System;

namespace KE.API.Auth.Common
{
    public class AuthorizationData : IEquatable<AuthorizationData>
    {
        public AuthorizationData(string token, string sid)
        {
            Token = token;
            Sid = sid;
        }

        public string Token { get; }
        public string Sid { get; }

        /// <summary>
        /// Equal when Token and Sid both match by ordinal string comparison; two nulls count as a
        /// match.
        /// </summary>
        public bool Equals(AuthorizationData other)
        {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return string.Equals(Token, other.Token) && string.Equals(Sid, other.Sid);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The exact runtime type must match, so a derived instance never equals a base
            // instance.
            if (obj.GetType() != GetType())
                return false;
            return Equals((AuthorizationData) obj);
        }

        public override int GetHashCode()
        {
            // The hash mixes Token by multiplication before the XOR with Sid, so swapped values
            // usually hash differently; unchecked lets the product wrap on overflow, and null
            // fields hash as zero.
            unchecked
            {
                return ((Token != null ? Token.GetHashCode() : 0)*397) ^ (Sid != null ? Sid.GetHashCode() : 0);
            }
        }
    }
}
