/*
 * Describes paths within the installed application: the root, the user guide, classification
 * resources, the licence and local information files, and a development directory. All of them are
 * declared non-null.
 */
using JetBrains.Annotations;
using LandaNex.Common.Tools.IO;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations
{
    public interface IApplicationInstallationLocation
    {
        [NotNull]
        IDirectory RootDirectory { get; }
        [NotNull]
        IFile UserGuideFile { get; }
        [NotNull]
        IDirectory ClassificationResourcesDirectory { get; }
        [NotNull]
        IFile LicenceFile { get; }
        [NotNull]
        IFile LocalInformationFile { get; }

        [NotNull]
        IDirectory DevelopmentDirectory { get; }
    }
}
