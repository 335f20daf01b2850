/*
 * Builds snapshots from identified resources through TryBuild or Build, and reports
 * resource-uniting errors as message strings through an event.
 */
using System;
using Kontur.FormsClassification.Core.ResourceProviders;

namespace Kontur.FormsClassification.Core
{
    public interface IClassificationSnapshotBuilder
    {
        IClassificationSnapshot TryBuild(IResourcesIdentified resourcesIdentified);
        IClassificationSnapshot Build(IResourcesIdentified resourcesIdentified);
        event Action<string> OnResourceUnitingError;
    }
}
