/*
 * A resource set given as a list of named streams plus two descriptive info strings.
 */
using System.Collections.Generic;

namespace Kontur.FormsClassification.Core.ResourceProviders
{
    public interface IResourcesIdentified
    {
        string Info { get; }
        string InfoType { get; }
        IList<NamedStream> Resources { get; }
    }
}
