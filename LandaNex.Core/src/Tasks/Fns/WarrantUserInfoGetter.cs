/*
 * Resolves warrant info for a DC from the organisation's local cache first. It falls back to the
 * warrant info requester when the cache gives no definite answer. Unlike WarrantLocalInfoGetter,
 * it does not look at the DC's own warrant.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class WarrantUserInfoGetter : IWarrantUserInfoGetter
    {
        public WarrantUserInfoGetter([NotNull] IWarrantLocalInfoSearcher warrantLocalInfoSearcher,
                                     [NotNull] IWarrantInfoRequester warrantInfoRequester)
        {
            this.warrantLocalInfoSearcher = warrantLocalInfoSearcher ?? throw new ArgumentNullException(nameof(warrantLocalInfoSearcher));
            this.warrantInfoRequester = warrantInfoRequester ?? throw new ArgumentNullException(nameof(warrantInfoRequester));
        }

        public WarrantInfoData Get(IFns534DC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));

            var infoFromLocal = warrantLocalInfoSearcher.FindInOrganization(dc);
            // Only a definite local answer, Need with content or NotNeed, is returned. Null and
            // DetectAutomatically both go to the requester. For example, a cache record with
            // NeedWarrantFlag false returns NotNeed without a request.
            if(infoFromLocal != null && infoFromLocal.Flag != NeedWarrantFlag.DetectAutomatically)
                return infoFromLocal;

            return warrantInfoRequester.GetWarrantInfo(dc);
        }

        private readonly IWarrantLocalInfoSearcher warrantLocalInfoSearcher;
        private readonly IWarrantInfoRequester warrantInfoRequester;
    }
}
