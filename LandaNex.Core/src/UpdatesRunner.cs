/*
 * Checks the SQL database for pending updates; if there are any, it shows an update form and
 * reports failure as an exception. When no database exists yet, the file storage location is
 * recomputed and saved first, so that database initialization uses the new location. Run is the
 * entry point: it supplies a default error handler and throws when RunInternal reports failure.
 */
using System;
using System.Windows.Forms;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.DatabaseService;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.Commands;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Updater;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public static class UpdatesRunner
    {
        public static void Run([CanBeNull] Form parentForm = null, bool passive = false, ExceptionHandler exceptionHandler = null)
        {
            if(exceptionHandler == null)
                exceptionHandler = ExceptionHandlerDefault;

            // False comes only from an update form that did not succeed; having no pending
            // commands counts as success.
            if(!RunInternal(parentForm, passive, exceptionHandler))
                throw new ApplicationException(dbUpdateErrorMessage);
        }

        private static bool RunInternal([CanBeNull] Form parentForm, bool passive, ExceptionHandler exceptionHandler)
        {
            DbServiceFactory dbServiceFactory = new DbServiceFactory();
            IDbService dbService = dbServiceFactory.CreateSqlService();
            DbUpdatesLogic updatesLogic = new DbUpdatesLogic(dbService);

            LandaNexCoreSettingsProvider coreSettingsProvider = LandaNexCoreSettingsProvider.Instance;
            IKELiteCoreSettings coreSettings = coreSettingsProvider.Settings;

            // The location is regenerated and saved before InitDbAndGetUpdates because that call
            // receives coreSettings.FileStorageSettings, which then holds the new location.
            if(!dbService.HasDatabase())
                RegenerateFileStorageLocation(coreSettingsProvider, coreSettings);

            UpdatesInfo updatesInfo = updatesLogic.InitDbAndGetUpdates(coreSettings.BackupSetting, coreSettings.FileStorageSettings);
            // With no commands there is nothing to apply, so no form is shown and the run counts
            // as successful.
            if(updatesInfo.Commands.IsEmpty())
                return true;
            UpdateForm form = new UpdateForm(updatesInfo.BackupManager, updatesInfo.Commands, passive);
            form.exceptionEvent += exceptionHandler;
            ShowForm(parentForm, form);
            return form.Successful;
        }

        private static void RegenerateFileStorageLocation(LandaNexCoreSettingsProvider settingsProvider, IKELiteCoreSettings settings)
        {
            FileStorageLocationProvider fnsRequestsDirectoryLocationProvider = new FileStorageLocationProvider();
            settings.FileStorageSettings.Location = fnsRequestsDirectoryLocationProvider.Get(settings.MsSqlDbSetting, null);
            settingsProvider.Save();
        }

        /// <summary>
        /// With a parent, the form is modal to it. Without one, a running message loop allows a
        /// plain modal dialog; otherwise Application.Run starts a loop on the current thread and
        /// returns when the form closes. The cross-thread check is switched on process-wide before
        /// any form is shown.
        /// </summary>
        private static void ShowForm(Form parentForm, Form form)
        {
            Control.CheckForIllegalCrossThreadCalls = true;
            if(form == null)
                return;
            if(parentForm != null)
                form.ShowDialog(parentForm);
            else if(Application.MessageLoop)
                form.ShowDialog(null);
            else
                Application.Run(form);
        }

        private static void ExceptionHandlerDefault(Form form, Exception exception)
        {
            ErrorInfoForm.ShowException(dbUpdateErrorMessage, exception, form);
        }

        /// <summary>
        /// Used both as the message of the exception thrown by Run and as the text shown by the
        /// default error handler.
        /// </summary>
        private const string dbUpdateErrorMessage = "При обновлении базы данных возникла ошибка.";
    }
}
