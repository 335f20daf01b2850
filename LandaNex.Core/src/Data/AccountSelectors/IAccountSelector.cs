/*
 * Picks an account together with an organization of type TOrg from typed parameters. The search
 * can be narrowed by an optional organization id or account.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors
{
    public interface IAccountSelector<TOrg, in TParam> where TOrg : IOrganization where TParam : IAccountSelectorParams
    {
        /// <summary>
        /// FindSuitableAccount may return null when nothing suits, while GetSuitableAccount is
        /// annotated never to return null, so callers that cannot handle null should use the
        /// latter.
        /// </summary>
        [CanBeNull]
        AccountAndOrganization<TOrg> FindSuitableAccount(TParam param, Guid? organizationId = null, IAccount account = null);

        [NotNull]
        AccountAndOrganization<TOrg> GetSuitableAccount(TParam param, Guid? organizationId = null, IAccount account = null);
    }
}
