/*
 * Pairs the full versions data with an optional best version to update to, and orders instances by
 * that best version so update results can be compared or sorted.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate
{
    [Immutable]
    public class AutoUpdateInfo : IComparable<AutoUpdateInfo>
    {
        public AutoUpdateInfo([NotNull] VersionsData versionsData, [CanBeNull] VersionData bestVersionToUpdateTo)
        {
            if(versionsData == null)
                throw new ArgumentNullException("versionsData");
            VersionsData = versionsData;
            BestVersionToUpdateTo = bestVersionToUpdateTo;
        }

        /// <summary>
        /// A null other sorts below this one. A missing best version sorts below any present one,
        /// and two missing ones are equal. Otherwise VersionData.CompareTo decides, and it receives
        /// the other's best version even when that is null.
        /// </summary>
        public int CompareTo([CanBeNull] AutoUpdateInfo other)
        {
            if(other == null)
                return 1;
            var otherBestVersionToUpdateTo = other.BestVersionToUpdateTo;
            if(BestVersionToUpdateTo == null)
                return otherBestVersionToUpdateTo == null ? 0 : -1;
            return BestVersionToUpdateTo.CompareTo(otherBestVersionToUpdateTo);
        }

        [NotNull]
        public VersionsData VersionsData { get; private set; }

        [CanBeNull]
        public VersionData BestVersionToUpdateTo { get; private set; }
    }
}
