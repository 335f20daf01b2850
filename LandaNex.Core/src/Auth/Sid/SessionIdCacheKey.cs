/*
 * Builds the key under which a session id is cached for a server account; the key's text is the
 * thumbprint of the account's certificate.
 */
using System;
using LandaNex.Common.Tools.Caching;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Sid
{
    public class SessionIdCacheKey : ICacheKey
    {
        public SessionIdCacheKey([NotNull] IServerAccount account)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));

            // Checked first because the thumbprint below is read from the certificate, and a null
            // certificate would give no key.
            if(account.Certificate == null)
                throw new ArgumentException("Account certificate can not be null", nameof(account.Certificate));

            Value = account.Certificate.GetThumbprint();
        }

        public string Value { get; }
    }
}
