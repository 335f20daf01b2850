/*
 * Resolves the file-storage directory for a database setting; both the argument and the result are
 * non-null.
 */
using JetBrains.Annotations;
using LandaNex.Common.Tools.IO;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations
{
    public interface IFileStorageDirectoryProvider
    {
        [NotNull]
        IDirectory Get([NotNull] DBSettings.DbSetting dbSetting);
    }
}
