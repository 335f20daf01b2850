/*
 * Returns the file-storage path as a string for a database setting, with an optional
 * caller-supplied existence check.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations
{
    public interface IFileStorageLocationProvider
    {
        [NotNull]
        string Get([NotNull] DBSettings.DbSetting dbSetting, [CanBeNull] Func<bool> checkLocationExistsPredicate = null);
    }
}
