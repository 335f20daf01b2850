/*
 * Checks a set of identified resources and returns true or false.
 */
using Kontur.FormsClassification.Core.ResourceProviders;

namespace Kontur.FormsClassification.Core
{
    public interface IResourceValidator
    {
        bool Validate(IResourcesIdentified resourcesIdentified);
    }
}
