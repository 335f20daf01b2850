/*
 * Prepares a database for updating: it builds a backup manager, creates the schema when it is
 * missing, checks the database state and collects the update commands. InitDbAndExecuteUpdates
 * builds on InitDbAndGetUpdates and can run a backup command before the update commands, in list
 * order. InitDbAndCheckVersion only creates the database and checks the stored version when the
 * tables already existed. The injected service is shared by every step.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Commands;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net;
using TelnoVik.GARLENOR.LandaNex.Updater.Backup;
using TelnoVik.GARLENOR.LandaNex.Updater.Backup.Commands;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates;

namespace TelnoVik.GARLENOR.LandaNex.Updater
{
    public partial class DbUpdatesLogic
    {
        public DbUpdatesLogic([NotNull] IDbService sqlService)
        {
            new Log4netInitializer(this.GetType().Assembly);
            this.sqlService = sqlService;
        }

        public UpdatesInfo InitDbAndExecuteUpdates(IBackupSetting backupSetting, IFileStorageSettings fileStorageSettings, bool performBackup = false)
        {
            var updatesInfo = InitDbAndGetUpdates(backupSetting, fileStorageSettings);

            var commands = new List<ICommand>();

            // The backup goes first so it runs before any update touches the database, using the
            // manager built in InitDbAndGetUpdates.
            if (performBackup)
                commands.Add(new BackupCommand(updatesInfo.BackupManager));

            commands.AddRange(updatesInfo.Commands);

            // Commands run one after another, so an exception from one stops the rest and
            // propagates, and the info is returned only when all succeed.
            commands.ForEach(command => command.Execute());

            return updatesInfo;
        }

        public UpdatesInfo InitDbAndGetUpdates(IBackupSetting backupSetting, IFileStorageSettings fileStorageSettings)
        {
            IBackupManager backupManager = new BackupManagerFactory().Create(sqlService, backupSetting, fileStorageSettings);

            var updateSelector = new UpdateSelector(sqlService);
            // A missing database is created from scripts for the latest update version before the
            // state check and the update selection run.
            CreateDb(sqlService, updateSelector.LastDbUpdateVersion);

            CheckDbIsUpdatingState(sqlService);

            var commands = updateSelector.GetUpdates();
            logger.Debug($"Выбрано {commands.Length} обновлений");

            return new UpdatesInfo(backupManager, commands);
        }

        public void InitDbAndCheckVersion(Func<bool> doDbCreate)
        {
            var updateSelector = new UpdateSelector(sqlService);
            DbCreationResult result = CreateDb(sqlService, updateSelector.LastDbUpdateVersion, doDbCreate);
            // The version check runs only on tables that already existed, and is skipped for any
            // other creation result.
            if (result == DbCreationResult.TablesAlreadyExists)
                updateSelector.CheckDbVersion();
        }

        /// <summary>
        /// doDbCreate defaults to null for the update path, which passes no callback.
        /// </summary>
        private static DbCreationResult CreateDb([NotNull] IDbService sqlService, [NotNull] Version dbVersion, Func<bool> doDbCreate = null)
        {
            string[] dbCreateCommands = new ScriptManager(sqlService).GetCreateDbCommands(dbVersion);
            return sqlService.CreateDbIfNotExists(dbCreateCommands, doDbCreate);
        }

        private readonly IDbService sqlService;
        private const string cannotRepairDbMessage = "База данных находится в переходном состоянии. Необходимо ручное восстановление базы из более раннего состояния.";

        private static readonly ILog logger = LogManager.GetLogger("Updater");
    }
}
