/*
 * Chooses, from the server's update list, the highest-versioned entry that is newer than the
 * installed resources and whose supported core range contains the running core version.
 */
using System;
using System.Linq;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Classification
{
    public class ClassificationResourcesUpdateSelector : IClassificationResourcesUpdateSelector
    {
        public ClassificationResourcesUpdate GetUpdate(Version liteVersion, 
            Version resourcesVersion, ClassificationResourcesUpdates updates)
        {
            // Entries are sorted by parsed version in descending order, so the first match is the
            // highest eligible one. For example, with 1.2 installed, core 4.0, and entries 1.2,
            // 1.5 and 2.0 (where 2.0 needs min 5.0), 1.5 is chosen. Returns null when nothing
            // fits.
            return updates.Updates.OrderByDescending(u => new Version(u.Version))
                .FirstOrDefault(update => IsPossible(liteVersion, resourcesVersion, update));
        }

        private static bool IsPossible(Version liteVersion, Version resourcesVersion, ClassificationResourcesUpdate update)
        {
            string min = update.SupportedLandaNexVersions.Min;
            string max = update.SupportedLandaNexVersions.Max;
            // Min and Max are inclusive bounds. A null or empty bound leaves that side open.
            if (new Version(update.Version) <= resourcesVersion)
                return false;
            if (!string.IsNullOrEmpty(min) && new Version(min) > liteVersion)
                return false;
            if (!string.IsNullOrEmpty(max) && liteVersion > new Version(max))
                return false;
            return true;
        }
    }
}
