/*
 * Finds warrant info from the DC's own warrant first, then from the locally cached warrant record
 * of the DC's organisation. The organisation lookup maps the cache to outcomes: no record gives
 * DetectAutomatically, a record saying no warrant is needed gives NotNeed, and a needed warrant
 * with content gives Need with that content. A needed warrant without content gives null.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class WarrantLocalInfoSearcher : IWarrantLocalInfoSearcher
    {
        public WarrantLocalInfoSearcher([NotNull] IWarrantManager warrantManager,
                                        [NotNull] CheckTasks.IWarrantOrganizationGetter warrantOrganizationGetter)
        {
            this.warrantManager = warrantManager ?? throw new ArgumentNullException(nameof(warrantManager));
            this.warrantOrganizationGetter = warrantOrganizationGetter ?? throw new ArgumentNullException(nameof(warrantOrganizationGetter));
        }

        public WarrantInfoData FindInDCOrOrganization(IFns534DC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));

            var warrantInDC = dc.Warrant;
            // A warrant stored in the DC takes precedence over the organisation cache and is
            // always reported as Need.
            if(warrantInDC == null)
                return FindInOrganization(dc);
            return new WarrantInfoData(NeedWarrantFlag.Need, warrantInDC);
        }

        public WarrantInfoData FindInOrganization(IFns534DC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));

            // Whatever GetOrDefaultFor returns is passed straight to the local cache lookup.
            var organisation = warrantOrganizationGetter.GetOrDefaultFor(dc);
            var warrantCacheItem = warrantManager.FindWarrantInfoLocal(organisation);
            if(warrantCacheItem == null)
                return new WarrantInfoData(NeedWarrantFlag.DetectAutomatically);
            if(!warrantCacheItem.NeedWarrantFlag)
                return new WarrantInfoData(NeedWarrantFlag.NotNeed);
            if(warrantCacheItem.NeedWarrantFlag && warrantCacheItem.WarrantContent != null)
                return new WarrantInfoData(NeedWarrantFlag.Need, warrantCacheItem.WarrantContent);
            // Reached only when the cache says a warrant is needed but has no content, so callers
            // must handle this null.
            return null;
        }

        private readonly IWarrantManager warrantManager;
        private readonly CheckTasks.IWarrantOrganizationGetter warrantOrganizationGetter;
    }
}
