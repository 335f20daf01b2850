/*
 * Cache key for one account's opportunities; its Value is the account Id converted by ToNString. A
 * null account is rejected before the Id is read.
 */
using JetBrains.Annotations;
using LandaNex.Common.Tools.Caching;
using LandaNex.Common.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities
{
    public class OpportunitiesCacheKey : ICacheKey
    {
        public OpportunitiesCacheKey([NotNull] IAccount account)
        {
            if(account == null)
                throw new System.ArgumentNullException("account");

            Value = account.Id.ToNString();
        }

        public string Value { get; }
    }
}
