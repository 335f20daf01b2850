/*
 * Exposes system folder paths (local app data, app data, program data) next to the application's
 * own local-app-data and program-data directories, given both as path strings and as IDirectory
 * objects. LocationsSettingsPropertyDefaultValueProvider builds its default from
 * ProgramDataDirectoryPath.
 */
using JetBrains.Annotations;
using LandaNex.Common.Tools.IO;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations
{
    public interface ISpecialFolders
    {
        [NotNull]
        string SystemLocalAppDataPath { get; }
        [NotNull]
        string LocalAppDataDirectoryPath { get; }
        [NotNull]
        IDirectory LocalAppDataDirectory { get; }
        [NotNull]
        string SystemAppDataPath { get; }
        [NotNull]
        string SystemProgramDataPath { get; }
        [NotNull]
        string ProgramDataDirectoryPath { get; }
        [NotNull]
        IDirectory ProgramDataDirectory { get; }
    }
}
