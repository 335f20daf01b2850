/*
 * Builds database service objects from a database setting and picks the implementation by the
 * setting's server type. The default constructor wires the shared core settings provider, a
 * setting converter that goes through a password service, and file system helpers. The other
 * constructor takes these three as parameters. Each create call builds a new service and reads
 * settings at call time, not at construction.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService.Converters;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings.Services;
using TelnoVik.GARLENOR.LandaNex.Tools.Security;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.DatabaseService
{
    public class DbServiceFactory : IDbServiceFactory
    {
        public DbServiceFactory()
            : this(LandaNexCoreSettingsProvider.Instance,
                   new DbSettingInformationConverter(new DBPasswordService(new PasswordStoreService())),
                   new FileSystemUtils())
        {
        }

        public DbServiceFactory([NotNull] IKELiteCoreSettingsProvider coreSettingsProvider, [NotNull] IDbSettingInformationConverter dbSettingInformationConverter, [NotNull] IFileSystemUtils fileSystemUtils)
        {
            this.coreSettingsProvider = coreSettingsProvider ?? throw new ArgumentNullException("coreSettingsProvider");
            this.dbSettingInformationConverter = dbSettingInformationConverter ?? throw new ArgumentNullException("dbSettingInformationConverter");
            this.fileSystemUtils = fileSystemUtils ?? throw new ArgumentNullException("fileSystemUtils");
        }

        /// <summary>
        /// Uses the MS SQL setting from the settings current at the moment of the call, so the next
        /// call picks up a settings change.
        /// </summary>
        public IDbService CreateSqlService()
        {
            return CreateSqlService(coreSettingsProvider.Settings.MsSqlDbSetting);
        }

        public IDbService CreateSqlService(TelnoVik.GARLENOR.LandaNex.Tools.DBSettings.DbSetting dbSetting)
        {
            if (dbSetting == null)
                throw new ArgumentNullException("dbSetting");
            // Both supported types first pass the setting through the converter. Any other server
            // type falls through to the exception below.
            switch (dbSetting.ServerType)
            {
                case ServerTypes.MSSql:
                    return new MSSqlService(dbSettingInformationConverter.ConvertFrom(dbSetting), fileSystemUtils);
                // The compact edition service also gets an upgrade service rooted at the backups
                // location, taken from the current core settings.
                case ServerTypes.MSSqlCE:
                    return new MSSqlCEService(dbSettingInformationConverter.ConvertFrom(dbSetting), new MSSqlCEUpgradeService(coreSettingsProvider.Settings.BackupSetting.BackupsLocation));
            }

            throw new ApplicationException(string.Format("Неподдерживаемый тип серера БД : '{0}'", dbSetting.ServerType));
        }

        private readonly IKELiteCoreSettingsProvider coreSettingsProvider;
        private readonly IDbSettingInformationConverter dbSettingInformationConverter;
        private readonly IFileSystemUtils fileSystemUtils;
    }
}
