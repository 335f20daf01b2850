/*
 * Holds a list of named resource streams with two free-text labels, both empty by default, plus a
 * Snapshot property that stays null until assigned.
 */
using System.Collections.Generic;

namespace Kontur.FormsClassification.Core.ResourceProviders
{
    public class ResourcesIdentified : IResourcesIdentified, IClassificationSnapshotHolder
    {
        public ResourcesIdentified(
            IList<NamedStream> resources,
            string info = "",
            string infoType = "")
        {
            Resources = resources;
            Info = info;
            InfoType = infoType;
        }

        public IClassificationSnapshot Snapshot { get; set; }

        public string Info { get; }

        public string InfoType { get; }

        public IList<NamedStream> Resources { get; }
    }
}
