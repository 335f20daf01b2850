/*
 * Rewrites a non-null path into a non-null collapsed form; LocationsSettingsFixer uses it before
 * storing a path.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations
{
    public interface IEnvironmentVariablesCollapser
    {
        [NotNull]
        string Collapse([NotNull] string path);
    }
}
