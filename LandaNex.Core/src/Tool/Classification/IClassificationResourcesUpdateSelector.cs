/*
 * Picks an update, or null, for the given lite and resources versions from a set of available
 * updates.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Classification
{
    public interface IClassificationResourcesUpdateSelector
    {
        [CanBeNull]
        ClassificationResourcesUpdate GetUpdate(Version liteVersion, Version resourcesVersion, ClassificationResourcesUpdates updates);
    }
}
