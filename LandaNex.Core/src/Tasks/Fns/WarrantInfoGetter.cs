/*
 * Decides warrant information for an Fns534 document circulation. A warrant attached to the
 * document itself wins; otherwise the organization resolved for the document is looked up in the
 * warrant manager's local data. The result is a WarrantInfoData carrying a NeedWarrantFlag and,
 * when the flag is Need, the warrant content. Both collaborators are required at construction, and
 * a null one throws ArgumentNullException.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class WarrantInfoGetter : IWarrantInfoGetter
    {
        public WarrantInfoGetter([NotNull] IWarrantManager warrantManager, [NotNull] IWarrantOrganizationGetter warrantOrganizationGetter)
        {
            this.warrantManager = warrantManager ?? throw new ArgumentNullException(nameof(warrantManager));
            this.warrantOrganizationGetter = warrantOrganizationGetter ?? throw new ArgumentNullException(nameof(warrantOrganizationGetter));
        }

        public WarrantInfoData GetFromDCOrOrganization(IFns534DC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            var warrant = dc.Warrant;
            if (warrant == null)
                return GetFromOrganization(dc);

            return new WarrantInfoData(NeedWarrantFlag.Need, warrant);
        }

        private WarrantInfoData GetFromOrganization(IFns534DC dc)
        {
            var organization = warrantOrganizationGetter.GetOrDefaultFor(dc);
            var warrantDBCacheItem = warrantManager.FindWarrantInfoLocal(organization);
            // When there is no local record for the organization, the need for a warrant is left
            // to automatic detection.
            if (warrantDBCacheItem == null)
            {
                return new WarrantInfoData(NeedWarrantFlag.DetectAutomatically);
            }
            // A stored record that says no warrant is needed returns NotNeed without looking at
            // any content.
            if (!warrantDBCacheItem.NeedWarrantFlag)
            {
                return new WarrantInfoData(NeedWarrantFlag.NotNeed);
            }
            // A record that needs a warrant but has no content falls through to the
            // ApplicationException below.
            if (warrantDBCacheItem.NeedWarrantFlag && warrantDBCacheItem.WarrantContent != null)
            {
                return new WarrantInfoData(NeedWarrantFlag.Need, warrantDBCacheItem.WarrantContent);
            }
            throw new ApplicationException(incorrectWarrantMessage);
        }

        private const string incorrectWarrantMessage = @"Неверная информация о доверенности.";
        private readonly IWarrantManager warrantManager;
        private readonly IWarrantOrganizationGetter warrantOrganizationGetter;
    }
}
