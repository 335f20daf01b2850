using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using JetBrains.Annotations;
using Microsoft.Win32;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.ReportsSender.Jobs;
using TelnoVik.GARLENOR.ReportsSender.Settings.CommonSettings;

namespace TelnoVik.GARLENOR.ReportsSender.AutoUpdate
{
    /// <summary>
    /// Decides when to offer an update, remembers versions the user chose to skip, and opens the
    /// download in Internet Explorer.
    /// </summary>
    internal class AutoUpdateController : IAutoUpdateController
    {
        public AutoUpdateController([NotNull] LandaNexCoreSettingsProvider coreSettingsProvider, [NotNull] IReportsSenderSettingsProvider reportsSenderSettingsProvider, [NotNull] IAutoUpdateService autoUpdateService,
                                    [NotNull] MainForm mainForm)
        {
            if(coreSettingsProvider == null)
                throw new ArgumentNullException("coreSettingsProvider");
            if (autoUpdateService == null)
                throw new ArgumentNullException("autoUpdateService");
            if (reportsSenderSettingsProvider == null)
                throw new ArgumentNullException("reportsSenderSettingsProvider");
            if (mainForm == null)
                throw new ArgumentNullException("mainForm");

            this.coreSettingsProvider = coreSettingsProvider;
            this.autoUpdateService = autoUpdateService;
            this.reportsSenderSettingsProvider = reportsSenderSettingsProvider;
            this.mainForm = mainForm;
        }

        public void SetJobWorkerForm([NotNull] JobBackgroundWorkerForm jobWorkerForm)
        {
            if (jobWorkerForm == null)
                throw new ArgumentNullException("jobWorkerForm");
            jobForm = jobWorkerForm;
        }

        public void SuggestUpdateOnProgramShutdown()
        {
            // The flag is set only while CloseMainForm runs, so a close started by this controller
            // does not prompt a second time.
            if (mainFormIsClosing || !coreSettingsProvider.Settings.AutoUpdateSettings.AutoUpdateEnabled)
                return;
            var autoUpdateInfo = autoUpdateService.GetAutoUpdateInfoFromDefaultServer();
            if (autoUpdateInfo == null)
                return;
            // Passes false because the program is already shutting down. The dialog is shown
            // modally over mainForm, and ProcessAfterShow then reads the skip checkbox.
            SuggestUpdate(autoUpdateInfo, false, dialogParams =>
                {
                    var res = dialogParams.CreateForm().ShowDialog(mainForm);
                    dialogParams.ProcessAfterShow();
                    return res;
                });
        }

        /// <summary>
        /// Returns true only when the user chose to download. In that case the main form has
        /// already been asked to close.
        /// </summary>
        public bool SuggestUpdateOnProgramStartup(Func<ThreadSafeShowDialogParams, DialogResult> showDialogMethod)
        {
            var autoUpdateInfo = autoUpdateService.GetAutoUpdateInfoFromDefaultServer();
            if (autoUpdateInfo == null)
                return false;
            return SuggestUpdate(autoUpdateInfo, true, showDialogMethod);
        }

        /// <summary>
        /// Only OK downloads. The job form is closed in every case, but the main form is closed
        /// only after a download has started.
        /// </summary>
        public void ShowMustUpdateForm([CanBeNull] AutoUpdateInfo autoUpdateInfo, [CanBeNull] Exception error)
        {
            var updateWasDownloaded = false;
            if (autoUpdateInfo != null && autoUpdateInfo.BestVersionToUpdateTo != null)
            {
                var updatesWarningForm = new UpdatesWarningForm(autoUpdateInfo, UpdateStatus.Blocking);
                if (updatesWarningForm.ShowDialog(jobForm) == DialogResult.OK)
                {
                    DownloadUpdate(autoUpdateInfo.BestVersionToUpdateTo);
                    updateWasDownloaded = true;
                }
            }
            else
            {
                var exception = new ApplicationException(defaultErrorMessage);
                // A fetch error takes precedence over the disabled setting. The default message
                // covers null info, and info with no target version while auto-update is enabled.
                if (error != null)
                    exception = new ApplicationException(couldNotGetAutoUpdateInfoErrorMessage, error);
                else if (!coreSettingsProvider.Settings.AutoUpdateSettings.AutoUpdateEnabled)
                    exception = new ApplicationException(autoUpdateDisabledErrorMessage);
                ShowAutoUpdateErrorDialog(exception);
            }
            // jobForm stays null until SetJobWorkerForm is called. It is also the owner of the
            // dialogs above, so they may have no owner.
            if (jobForm != null)
                jobForm.Close();
            if (updateWasDownloaded)
                CloseMainForm();
        }

        private void ShowAutoUpdateErrorDialog([NotNull] Exception exception)
        {
            if (exception == null)
                throw new ArgumentNullException("exception");
            var jobFormAutoClicksSettings = reportsSenderSettingsProvider.Settings.JobFormAutoClicksSettings;
            // The pause is 0 when auto-clicks are disabled.
            var pause = jobFormAutoClicksSettings.Enabled ? jobFormAutoClicksSettings.Pause : 0;
            ErrorInfoForm.ShowException("Ошибка при получении информации о доступных обновлениях", exception, jobForm, pause);
        }

        private bool SuggestUpdate([NotNull] AutoUpdateInfo autoUpdateInfo, bool closeMainForm, [NotNull] Func<ThreadSafeShowDialogParams, DialogResult> showDialogMethod)
        {
            var toUpdate = autoUpdateInfo.BestVersionToUpdateTo;
            if (toUpdate == null)
                return false;
            // A version the server requires is always offered. The skip list is consulted only for
            // a Recommended update.
            var updateStatus = autoUpdateService.LandaNexNeedsUpdate() ? UpdateStatus.Blocking : UpdateStatus.Recommended;
            if (updateStatus != UpdateStatus.Blocking)
            {
                //проверить daNotUpdate
                if (DontUpdateToVersion(toUpdate.Version))
                    return false;
            }
            var dontUpdateToVersion = false;
            Func<Form> showForm = () => new UpdatesWarningForm(autoUpdateInfo, updateStatus);
            // The form is created inside showDialogMethod, so the checkbox state comes back
            // through this callback into the captured local.
            var dialogParams = new ThreadSafeShowDialogParams(showForm, form => { dontUpdateToVersion = ((UpdatesWarningForm)form).DontUpdateToVersion; });
            var downloadUpdate = showDialogMethod(dialogParams) == DialogResult.OK;
            //сохранить для дальнейшего использования информацию по обновлению
            if (dontUpdateToVersion)
                AddNewVersionToDontUpdateToVersionsList(toUpdate);
            if (downloadUpdate)
            {
                DownloadUpdate(toUpdate);
                // closeMainForm is true only on the startup path.
                if (closeMainForm)
                    CloseMainForm();
            }
            return downloadUpdate;
        }

        private void CloseMainForm()
        {
            // The flag is reset in finally, so a cancelled or failed Close does not block later
            // suggestions.
            mainFormIsClosing = true;
            try
            {
                mainForm.Close();
            }
            finally
            {
                mainFormIsClosing = false;
            }
        }

        /// <summary>
        /// Append-only and saved immediately. A version already in the list returns early without
        /// saving. Entries are stored as Version.ToString().
        /// </summary>
        private void AddNewVersionToDontUpdateToVersionsList([NotNull] VersionData versionToUpdate)
        {
            var verStr = versionToUpdate.Version.ToString();
            var arr = coreSettingsProvider.Settings.AutoUpdateSettings.DontUpdateToVersions;
            string[] res;
            if (arr == null)
                res = new[] {verStr};
            else if (Array.IndexOf(arr, verStr) >= 0)
                return;
            else
            {
                res = new string[arr.Length + 1];
                Array.Copy(arr, res, arr.Length);
                res[res.Length - 1] = verStr;
            }
            coreSettingsProvider.Settings.AutoUpdateSettings.DontUpdateToVersions = res;
            coreSettingsProvider.Save();
        }

        private bool DontUpdateToVersion(Version version)
        {
            var dontUpdateToVersions = coreSettingsProvider.Settings.AutoUpdateSettings.DontUpdateToVersions;
            // Every stored entry must parse, because new Version throws otherwise. Matching uses
            // Version equality, so "1.2" does not match 1.2.0.
            return dontUpdateToVersions != null && dontUpdateToVersions.FirstOrDefault(v => new Version(v).Equals(version)) != null;
        }

        /// <summary>
        /// If the URL is rejected or the Internet Explorer path is not found, nothing happens and
        /// no error is shown.
        /// </summary>
        private static void DownloadUpdate([CanBeNull] VersionData versionData)
        {
            if (versionData == null)
                return;
            var downloadUri = GetDownloadUri(versionData.DownloadUrl);
            if (downloadUri == null)
                return;
            var iePath = GetInternetExplorerPathFromRegistry();
            if (!string.IsNullOrEmpty(iePath))
                new Process
                    {
                        StartInfo =
                            {
                                Arguments = "\"" + downloadUri.AbsoluteUri + "\"",
                                FileName = iePath,
                            }
                    }.Start();
        }

        [CanBeNull]
        private static Uri GetDownloadUri([CanBeNull] string downloadUrl)
        {
            Uri uri;
            if (string.IsNullOrEmpty(downloadUrl) || !Uri.TryCreate(downloadUrl.Trim(), UriKind.Absolute, out uri))
                return null;
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                return null;
            return uri;
        }

        private static string GetInternetExplorerPathFromRegistry()
        {
            const string iePathRegPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\IEXPLORE.EXE";
            var regKey = Registry.LocalMachine.OpenSubKey(iePathRegPath);
            if (regKey == null)
                return null;
            // Reads the key's default value, which holds the executable path.
            return (string)regKey.GetValue(null);
        }

        private readonly LandaNexCoreSettingsProvider coreSettingsProvider;
        [NotNull] private readonly IAutoUpdateService autoUpdateService;
        [NotNull] private readonly IReportsSenderSettingsProvider reportsSenderSettingsProvider;
        [NotNull] private readonly MainForm mainForm;
        [CanBeNull] private JobBackgroundWorkerForm jobForm;
        private bool mainFormIsClosing;

        private const string defaultErrorMessage =
            "Сервер не может работать с текущей версией программы Контур-Экстерн Лайт. Для исправления данной ошибки обратитесь в службу технической поддержки.";

        private const string autoUpdateDisabledErrorMessage =
            "Для дальнейшей работы программу Контур-Экстерн Лайт необходимо обновить, однако возможность автоматического получения информации об обновлении была отключена в настройках. Самостоятельно скачать обновление вы можете по ссылке https://update.example/lite/distributive/LandaNex-latest.exe. В случае дальнейшего возникновения ошибки рекомендуем изменить настройки или обратиться в службу технической поддержки.";

        private const string couldNotGetAutoUpdateInfoErrorMessage =
            "Для дальнейшей работы программу Контур-Экстерн Лайт необходимо обновить, однако при получении информации об обновлении произошла ошибка. Самостоятельно скачать обновление вы можете по ссылке https://update.example/lite/distributive/LandaNex-latest.exe. В случае дальнейшего возникновения ошибки рекомендуем обратиться в службу технической поддержки.";
    }
}
