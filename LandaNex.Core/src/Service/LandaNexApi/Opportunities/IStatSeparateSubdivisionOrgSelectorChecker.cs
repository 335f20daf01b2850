/*
 * Declares checking whether the StatSeparateSubdivisionOrgSelector opportunity is enabled for an
 * account.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities
{
    public interface IStatSeparateSubdivisionOrgSelectorChecker
    {
        bool OpportunityEnabled([NotNull] IAccount account);
    }
}
