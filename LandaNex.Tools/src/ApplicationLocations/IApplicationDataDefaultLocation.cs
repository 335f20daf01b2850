/*
 * Lists the default data area: its root, the database file, and the backups and temp-files
 * directories, each a non-null file-system abstraction.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations
{
    public interface IApplicationDataDefaultLocation
    {
        [NotNull]
        global::LandaNex.Common.Tools.IO.IDirectory RootDirectory { get; }
        [NotNull]
        global::LandaNex.Common.Tools.IO.IFile DatabaseFile { get; }
        [NotNull]
        global::LandaNex.Common.Tools.IO.IDirectory BackupsDirectory { get; }
        [NotNull]
        global::LandaNex.Common.Tools.IO.IDirectory TempFilesDirectory { get; }
    }
}
