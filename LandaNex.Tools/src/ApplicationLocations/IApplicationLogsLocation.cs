/*
 * Gives the root directory under which logs are kept, as a non-null IDirectory.
 */
using JetBrains.Annotations;
using LandaNex.Common.Tools.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.OS;
using TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations
{
    public interface IApplicationLogsLocation
    {
        [NotNull]
        IDirectory RootDirectory { get; }
    }
}
