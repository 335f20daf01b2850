/*
 * Cache key for one account's certificates, made from the account id in ToNString form. An empty
 * string is used instead when ToNString returns null.
 */
using System;
using LandaNex.Common.Tools.Caching;
using LandaNex.Common.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools
{
    public class UserCertificatesCacheKey : ICacheKey
    {
        public UserCertificatesCacheKey([NotNull] IAccount account)
        {
            if (account == null) throw new ArgumentNullException("account");
            Value = account.Id.ToNString() ?? "";
        }

        public string Value { get; }
    }
}
