/*
 * Picks the folder that holds a database's attached files, named after the database with ".files"
 * appended. For SQL CE, the folder sits next to the database file given by the data source. For
 * SQL Server, it sits under <ProgramData>\TelnoVik\LandaNex\Data and uses the database name with
 * invalid file-name characters replaced. When the data source or database name is blank, both
 * types fall back to the default per-user database file from the data location.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using LandaNex.Common.Tools.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using File = LandaNex.Common.Tools.IO.File;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations
{
    public class FileStorageDirectoryProvider : IFileStorageDirectoryProvider
    {
        public FileStorageDirectoryProvider
            ([NotNull] IApplicationDataDefaultLocation dataDefaultLocation,
             [NotNull] ISpecialFolders specialFolders,
             [NotNull] IFileSystemUtils fileSystemUtils)
        {
            this.dataDefaultLocation = dataDefaultLocation ?? throw new ArgumentNullException("dataDefaultLocation");
            this.specialFolders = specialFolders ?? throw new ArgumentNullException("specialFolders");
            this.fileSystemUtils = fileSystemUtils ?? throw new ArgumentNullException("fileSystemUtils");
        }

        public IDirectory Get(DBSettings.DbSetting dbSetting)
        {
            if(dbSetting == null)
                throw new ArgumentNullException("dbSetting");
            // Only the two server types below are handled; any other value throws
            // ArgumentException.
            switch(dbSetting.ServerType)
            {
            case ServerTypes.MSSqlCE:
                return GetMsSqlCeFileStorageDirectory(dbSetting.DataSource);
            case ServerTypes.MSSql:
                return GetMsSqlFileStorageDirectory(dbSetting.Database);
            default:
                throw new ArgumentException(string.Format("Неподдерживаемый тип БД: '{0}'", dbSetting.ServerType));
            }
        }

        private IDirectory GetMsSqlCeFileStorageDirectory(string dataSource)
        {
            if(!string.IsNullOrWhiteSpace(dataSource))
            {
                // The data source is treated as a file path. The storage folder is created beside
                // that file and named from GetName(true) plus ".files".
                return GetDBFilesStorageDirectory(new File(dataSource));
            }
            return GetDBFilesStorageDirectory(dataDefaultLocation.DatabaseFile);
        }

        private IDirectory GetMsSqlFileStorageDirectory(string databaseName)
        {
            if(!string.IsNullOrWhiteSpace(databaseName))
            {
                // Only the database name enters the path, not the server name. Example: a database
                // "Sales" maps to <ProgramData>\TelnoVik\LandaNex\Data\Sales.files, whichever
                // server it lives on.
                return GetDBFilesStorageDirectory(specialFolders.ProgramDataDirectory.GetSubDirectory("Data"), fileSystemUtils.ReplaceInvalidFileNameCharsWithUnderscore(databaseName));
            }
            // A blank SQL Server database name uses the same default SQL CE file as the branch
            // above, giving the folder beside RSBase_<user>.sdf.
            return GetDBFilesStorageDirectory(dataDefaultLocation.DatabaseFile);
        }

        private IDirectory GetDBFilesStorageDirectory(IFile dbFile)
        {
            return GetDBFilesStorageDirectory(dbFile.Directory, dbFile.GetName(true));
        }

        private IDirectory GetDBFilesStorageDirectory(IDirectory rootDirectory, string dbName)
        {
            // Only a reference is returned; the folder is not created here.
            return rootDirectory.GetSubDirectory(dbName + ".files");
        }

        private readonly IApplicationDataDefaultLocation dataDefaultLocation;
        private readonly ISpecialFolders specialFolders;
        private readonly IFileSystemUtils fileSystemUtils;
    }
}
