using System;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.ReportsSender.Jobs;

namespace TelnoVik.GARLENOR.ReportsSender.AutoUpdate
{
    public interface IAutoUpdateController
    {
        /// <summary>
        /// The jobs window owns the update dialogs shown while jobs run.
        /// </summary>
        void SetJobWorkerForm([NotNull] JobBackgroundWorkerForm jobWorkerForm);

        void SuggestUpdateOnProgramShutdown();

        /// <summary>
        /// True when the user chose to download the update.
        /// </summary>
        bool SuggestUpdateOnProgramStartup([NotNull] Func<ThreadSafeShowDialogParams, DialogResult> showDialogMethod);

        void ShowMustUpdateForm([CanBeNull] AutoUpdateInfo autoUpdateInfo, [CanBeNull] Exception error);
    }
}
