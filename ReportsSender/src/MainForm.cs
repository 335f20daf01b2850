using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using RoboContainer.Core;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.JobCreation;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.Fns705;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ErrorPresentations;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.ReportsSender.AutoUpdate;
using TelnoVik.GARLENOR.ReportsSender.Data;
using TelnoVik.GARLENOR.ReportsSender.Gui.Questionnaires;
using TelnoVik.GARLENOR.ReportsSender.Jobs;
using TelnoVik.GARLENOR.ReportsSender.Presentation;
using TelnoVik.GARLENOR.ReportsSender.Print;
using TelnoVik.GARLENOR.ReportsSender.Settings.CommonSettings;
using TelnoVik.GARLENOR.ReportsSender.Views;
using TelnoVik.GARLENOR.ReportsSender.Views.DCList;

namespace TelnoVik.GARLENOR.ReportsSender
{
    /// <summary>
    /// The main window of the program: the owner of the jobs window and the update dialogs.
    /// </summary>
    public class MainForm : Form
    {
        public MainForm()
        {
            Text = "Отправка отчетности";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(960, 600);
        }

        /// <summary>
        /// Builds the window from the core's services: the list of docflows not in the archive with the
        /// selected one's documents beside it, the archive page, and the jobs window with its controller.
        /// Called once, on the UI thread, after the core has started and before the switches are carried out.
        /// </summary>
        internal void Initialize([NotNull] IContainer container)
        {
            var rootDataProvider = new RootDataProvider(container.Get<IKELiteCore>().DCsStorage);
            var settingsProvider = new ReportsSenderSettingsProvider();
            autoUpdateService = container.Get<IAutoUpdateService>();
            autoUpdateController = new AutoUpdateController(LandaNexCoreSettingsProvider.Instance, settingsProvider, autoUpdateService, this);
            jobs = JobExecutionStuffInitializer.Setup(container.Get<IDCUtility>(), container.Get<IJobQueueManager>(), container.Get<IJobBackgroundWorker>(),
                                                      container.Get<IRetrieveLogAllJobDetector>(), rootDataProvider, this,
                                                      new SynchronizationContextWrapper(SynchronizationContext.Current), container.Get<INotificationBus>(),
                                                      autoUpdateController, container.Get<IJobErrorPresentationFactory>(), settingsProvider,
                                                      container.Get<IFns705MetricsSender>(), new QuestionnaireFormDisplayDetector(), new QuestionnaireFormSingleton(),
                                                      container.Get<IRequestDocflowsMetricsSender>(), container.Get<IRequestLandaNexDocflowJobFactory>(),
                                                      container.Get<IAccountPackageMarkService>());
            // The core's check before a job raises this on the worker's thread when an update is required; the run stops.
            container.Get<IAutoUpdatesChecker>().LandaNexUpdateRequired += (info, error) => Invoke(new MethodInvoker(() => autoUpdateController.ShowMustUpdateForm(info, error)));
            FormClosing += (sender, e) => autoUpdateController.SuggestUpdateOnProgramShutdown();

            // The lists take the core's changes through BeginInvoke, which needs the window's handle.
            CreateHandle();
            var docflowsPage = new TabPage("Документооборот");
            AddDCList(docflowsPage, false, container, rootDataProvider);
            var archivePage = new TabPage("Архив");
            var archivePanel = new ArchivePanel {Dock = DockStyle.Fill};
            // The search the archive page offers: the page then lists the archived docflows and shows the one selected.
            archivePanel.ButtonSearch.LinkClicked += (sender, e) =>
                {
                    archivePage.Controls.Remove(archivePanel);
                    AddDCList(archivePage, true, container, rootDataProvider);
                };
            archivePage.Controls.Add(archivePanel);
            var tabControl = new TabControl {Dock = DockStyle.Fill};
            tabControl.TabPages.Add(docflowsPage);
            tabControl.TabPages.Add(archivePage);
            var menu = new MenuStrip();
            menu.Items.Add("Задания", null, (sender, e) => jobs.JobForm.Show(JobFormTab.Job));
            Controls.Add(tabControl);
            Controls.Add(menu);
            MainMenuStrip = menu;
            Controls.Add(status);
        }

        /// <summary>
        /// Shows what the switches did; jobs they queued are run in the jobs window once the window is shown.
        /// </summary>
        internal void ShowDone([NotNull] string done)
        {
            status.Text = done;
            if(jobs.JobController.HaveNotFinishedJobs)
                Shown += (sender, e) =>
                    {
                        jobs.JobForm.Show(JobFormTab.Job);
                        jobs.JobController.StartWork();
                    };
        }

        /// <summary>
        /// Fetches what the update server offers and offers the update before the window is shown, when auto-update is
        /// on; true when the user chose to download it, and the window is closed then.
        /// </summary>
        internal bool SuggestUpdateOnProgramStartup()
        {
            if(!LandaNexCoreSettingsProvider.Instance.Settings.AutoUpdateSettings.AutoUpdateEnabled)
                return false;
            try
            {
                autoUpdateService.CheckForUpdatesUsingDefaultServer();
            }
            catch(AutoUpdateException)
            {
                // The fetcher has logged it; the program works on.
                return false;
            }
            return autoUpdateController.SuggestUpdateOnProgramStartup(dialogParams =>
                {
                    var result = dialogParams.CreateForm().ShowDialog();
                    dialogParams.ProcessAfterShow();
                    return result;
                });
        }

        /// <summary>
        /// Puts on the page a list of the docflows in the archive or not, with the selected one's documents beside it.
        /// </summary>
        private static void AddDCList([NotNull] TabPage page, bool archived, [NotNull] IContainer container, [NotNull] RootDataProvider rootDataProvider)
        {
            var dcCommonCore = container.Get<IDCCommonCore>();
            var leftPanel = new LeftPanelControl {Dock = DockStyle.Left, Width = 440};
            var dcListView = new DCListView {Dock = DockStyle.Fill, Archived = archived};
            leftPanel.Controls.Add(dcListView);
            var dcViewPanel = new DCViewPanel {Dock = DockStyle.Fill};
            dcViewPanel.Initialize(dcListView, leftPanel, new DCPresentationFactory(), new ReportSenderCore(), dcCommonCore, container.Get<IBadDCCore>(), null,
                                   new DocumentsPrinter(), container.Get<IBadDCsMetricsSender>());
            dcViewPanel.ParentDataProvider = dcListView;
            dcListView.Initialize(rootDataProvider, dcCommonCore.GetDCPortion(0, dcCommonCore.GetTotalCount()));
            page.Controls.Add(dcViewPanel);
            page.Controls.Add(leftPanel);
        }

        private readonly Label status = new Label {Dock = DockStyle.Bottom, AutoSize = true};

        private JobsExecutionStuff jobs;
        private IAutoUpdateService autoUpdateService;
        private AutoUpdateController autoUpdateController;
    }
}
