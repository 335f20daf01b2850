/*
 * Wraps one feature description of a release, and ToString returns the text unchanged so it can be
 * shown directly.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate
{
    [Immutable]
    public class VersionFeature
    {
        public string Description { get; private set; }

        public VersionFeature(string description)
        {
            Description = description;
        }

        public override string ToString()
        {
            return Description;
        }
    }
}
