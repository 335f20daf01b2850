/*
 * Returns the path of a database's file-storage folder and can refuse when that folder already
 * exists. Whether an existing folder counts as a conflict is decided by an optional caller
 * predicate.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations
{
    public class FileStorageLocationProvider : IFileStorageLocationProvider
    {
        /// <summary>
        /// The default constructor builds its own SpecialFolders instead of the shared one from
        /// ApplicationLocation. It takes the data location from that static class.
        /// </summary>
        public FileStorageLocationProvider()
            : this(new FileStorageDirectoryProvider(ApplicationLocation.DataDefaultLocation, new SpecialFolders(new OS.OSVersionDetector(new OS.OSInformation())), new FileSystemUtils()))
        {}

        public FileStorageLocationProvider([NotNull] IFileStorageDirectoryProvider fileStorageDirectoryProvider)
        {
            this.fileStorageDirectoryProvider = fileStorageDirectoryProvider ?? throw new ArgumentNullException("fileStorageDirectoryProvider");
        }

        public string Get(DbSetting dbSetting, Func<bool> checkLocationExistsPredicate = null)
        {
            var fileStorageDirectory = fileStorageDirectoryProvider.Get(dbSetting);
            // The rules are as follows. A missing folder never throws. An existing folder throws
            // when no predicate is given or when the predicate returns true. If the folder is
            // missing, the predicate is not called.
            if(NeedToThrowException(fileStorageDirectory, checkLocationExistsPredicate))
                throw new FileStorageLocationAlreadyExistsException();
            // The returned path does not mean the folder exists; it is not created here.
            return fileStorageDirectory.GetPath();
        }

        private static bool NeedToThrowException(global::LandaNex.Common.Tools.IO.IDirectory fileStorageDirectory, Func<bool> checkLocationExistsPredicate)
        {
            if(!fileStorageDirectory.Exists)
                return false;
            return checkLocationExistsPredicate == null || checkLocationExistsPredicate();
        }

        private readonly IFileStorageDirectoryProvider fileStorageDirectoryProvider;
    }
}
