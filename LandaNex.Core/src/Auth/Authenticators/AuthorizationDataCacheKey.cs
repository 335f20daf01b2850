/*
 * Keys cached authorization data by the account certificate's thumbprint alone, compared
 * case-insensitively. Accounts that share a certificate therefore share one entry, whatever else
 * differs between them.
 */
using System;

using KE.API.Auth.Common;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Authenticators
{
    public class AuthorizationDataCacheKey : IEquatable<AuthorizationDataCacheKey>
    {
        public AuthorizationDataCacheKey([NotNull] IServerAccount account)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));

            // The thumbprint is read in the constructor, so a missing certificate fails when the
            // key is built rather than at lookup.
            if (account.Certificate == null)
                throw new ArgumentException("Account certificate can not be null", nameof(account.Certificate));

            certificateThumbprint = account.Certificate.GetThumbprint();
        }

        public bool Equals(AuthorizationDataCacheKey other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return string.Equals(certificateThumbprint, other.certificateThumbprint, StringComparison.InvariantCultureIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requiring an exact type match means a subclass instance never equals a base
            // instance.
            if (obj.GetType() != GetType())
                return false;
            return Equals((AuthorizationDataCacheKey)obj);
        }

        public override int GetHashCode()
        {
            // Uses the same comparer as Equals, so keys that differ only in letter case hash
            // alike. A null thumbprint hashes to 0 and equals another null thumbprint.
            return certificateThumbprint == null ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(certificateThumbprint);
        }

        private readonly string certificateThumbprint;
    }
}
