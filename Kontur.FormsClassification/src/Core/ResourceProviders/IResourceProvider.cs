/*
 * Supplies identified resources, has an Init step, and raises OnUpdate with the new resources.
 */
using System;

namespace Kontur.FormsClassification.Core.ResourceProviders
{
    public interface IResourceProvider
    {
        void Init();
        IResourcesIdentified GetResources();

        event Action<IResourcesIdentified> OnUpdate;
    }
}
