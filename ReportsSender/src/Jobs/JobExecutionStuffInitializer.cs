/*
 * Builds the job execution pipeline and wires its events to the UI and the data layer. A decision
 * maker, a controller and a background worker form are created in that order, because each one
 * takes the previous one. A result processor then handles finished jobs. Every controller event
 * that touches the form is routed through uiContext. Completed and failed jobs also refresh the
 * matching DC in rootDataProvider. The controller and form are returned together for the caller to
 * use.
 */
using System.Windows.Forms;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.JobCreation;
using TelnoVik.GARLENOR.LandaNex.Core.Jobs;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.Fns705;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.Job;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ErrorPresentations;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using TelnoVik.GARLENOR.ReportsSender.AutoUpdate;
using TelnoVik.GARLENOR.ReportsSender.Data;
using TelnoVik.GARLENOR.ReportsSender.Gui.Questionnaires;
using TelnoVik.GARLENOR.ReportsSender.Jobs.DocflowsList;
using TelnoVik.GARLENOR.ReportsSender.Settings.CommonSettings;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    internal static class JobExecutionStuffInitializer
    {
        /// <summary>
        /// dcUtility is the only parameter without NotNull. It is used only inside event handlers,
        /// so a null value would surface when a job completes or fails, not during setup.
        /// </summary>
        public static JobsExecutionStuff Setup(IDCUtility dcUtility,
                                               [NotNull] IJobQueueManager jobQueueManager,
                                               [NotNull] IJobBackgroundWorker jobBackgroundWorker,
                                               [NotNull] IRetrieveLogAllJobDetector retrieveLogAllJobDetector,
                                               [NotNull] RootDataProvider rootDataProvider,
                                               [NotNull] MainForm mainForm,
                                               [NotNull] ISynchronizationContext uiContext,
                                               [NotNull] INotificationBus notificationBus,
                                               [NotNull] IAutoUpdateController autoUpdateController,
                                               [NotNull] IJobErrorPresentationFactory jobErrorPresentationFactory,
                                               [NotNull] IReportsSenderSettingsProvider reportsSenderSettingsProvider,
                                               [NotNull] IFns705MetricsSender fns705MetricsSender,
                                               [NotNull] IQuestionnaireFormDisplayDetector questionnaireFormDisplayDetector,
                                               [NotNull] IQuestionnaireFormSingleton questionnaireFormSingleton,
                                               [NotNull] IRequestDocflowsMetricsSender requestDocflowsMetricsSender,
                                               [NotNull] IRequestLandaNexDocflowJobFactory requestLandaNexDocflowJobFactory,
                                               [NotNull] IAccountPackageMarkService accountPackageMarkService)
        {
            var jobDecisionMaker = new JobDecisionMakerWithUi(uiContext, jobErrorPresentationFactory, reportsSenderSettingsProvider);
            var jobExecutionController = new JobExecutionController(jobQueueManager, uiContext, jobBackgroundWorker, jobDecisionMaker, jobErrorPresentationFactory);
            // The form receives the controller here, but the controller learns its owner only
            // later through SetOwner, so the controller is briefly ownerless during setup.
            var jobForm = new JobBackgroundWorkerForm(jobExecutionController, mainForm, questionnaireFormDisplayDetector, questionnaireFormSingleton, requestDocflowsMetricsSender);

            // The form is passed as the owner for every selection dialog the result processor
            // opens, so the form must exist before this call.
            var jobResultProcessor = CreateJobResultProcessor(retrieveLogAllJobDetector, jobForm, jobQueueManager, fns705MetricsSender, requestLandaNexDocflowJobFactory, accountPackageMarkService);
            // This closes the loop between controller and form. The controller now has jobForm as
            // its owner, while the form was built holding the controller.
            jobExecutionController.SetOwner(jobForm);

            // Result processing is subscribed to JobCompleted before the form's own JobCompleted
            // handler and the DC refresh handler are added further down.
            jobExecutionController.JobCompleted += (job, result) => uiContext.Send(new MethodInvoker(() => jobResultProcessor.Process(job, result)));

            // These overloads split event wiring into two groups. This call handles the UI
            // handlers on jobForm, and the next call handles the data refresh on rootDataProvider.
            SetEventHandlers(jobExecutionController, jobForm, uiContext, notificationBus);
            SetEventHandlers(jobExecutionController, rootDataProvider, dcUtility);

            // The auto-update controller is handed the same form instance that shows job progress.
            autoUpdateController.SetJobWorkerForm(jobForm);
            return new JobsExecutionStuff
                {
                    JobController = jobExecutionController,
                    JobForm = jobForm,
                };
        }

        /// <summary>
        /// Two result processors are built here and combined into one: the first handles
        /// retrieve-log jobs and the second handles requested docflow lists.
        /// </summary>
        private static IJobResultProcessor CreateJobResultProcessor(IRetrieveLogAllJobDetector retrieveLogAllJobDetector, JobBackgroundWorkerForm owner, IJobQueueManager jobQueueManager, IFns705MetricsSender fns705MetricsSender, IRequestLandaNexDocflowJobFactory requestLandaNexDocflowJobFactory, IAccountPackageMarkService accountPackageMarkService)
        {
            // The lambdas act as form factories, so a new period form or first-time form is built
            // for each use. The first-time form also receives the DC type.
            var retrieveLogAllJobResultProcessor = new LogJobResultProcessor(retrieveLogAllJobDetector,
                                                                             (account, packageInfoList) => new SelectPackagesPeriodForm(account, packageInfoList),
                                                                             (account, packageInfoList, dcType) => new SelectPackagesFirstTimeForm(account, packageInfoList, dcType),
                                                                             owner,
                                                                             new PackagesHelper(jobQueueManager, fns705MetricsSender));

            var selectLandaNexDocflowsFormController = new SelectLandaNexDocflowsFormController(owner);
            // The chooser combines the account package marks with a form controller owned by
            // jobForm. The list processor then uses it to pick docflows and queue new jobs through
            // the factory and the queue manager.
            var landaNexDocflowsChooser = new LandaNexDocflowsChooser(accountPackageMarkService, selectLandaNexDocflowsFormController);
            var requestLandaNexDocflowsListResultProcessor = new RequestDocflowsListJobResultProcessor(landaNexDocflowsChooser, requestLandaNexDocflowJobFactory, jobQueueManager);

            return new JobResultProcessor(retrieveLogAllJobResultProcessor, requestLandaNexDocflowsListResultProcessor);
        }

        private static void SetEventHandlers([NotNull] IJobExecutionController jobController, [NotNull] JobBackgroundWorkerForm jobForm, [NotNull] ISynchronizationContext uiContext,
                                             [NotNull] INotificationBus notificationBus)
        {
            jobController.WorkStarted += args => uiContext.Send(new MethodInvoker(() =>
                {
                    // Automatic work only refreshes the form's actions, while work the user starts
                    // brings the form up on its Job tab.
                    if(args.IsAutomaticWork)
                        jobForm.UpdateActions();
                    else
                        jobForm.Show(JobFormTab.Job);
                }));
            jobController.WorkCompleted += args => uiContext.Send(new MethodInvoker(() => jobForm.OnWorkCompleted(args.IsAutomaticWork)));
            // Job change notifications come from the bus rather than the controller. They are
            // delivered to jobForm in uiContext, using the bus builder's WeakReference option.
            notificationBus.ForEvent<JobChangedEvent>().WeakReference.InContext(uiContext).Subscribe(jobForm);
            jobController.ProgressChanged += args => uiContext.Send(new MethodInvoker(() => jobForm.OnProgressChanged(args)));
            jobController.JobCompleted += (job, result) => uiContext.Send(new MethodInvoker(() => jobForm.OnJobCompleted(job)));
            jobController.JobFailedAndUserMadeDecision += jobError => uiContext.Send(new MethodInvoker(() => jobForm.OnJobFailedAndUserMadeDecision(jobError)));
            // Every form callback here runs through uiContext.Send, because the controller's
            // events are not shown to fire on the UI thread.
            jobController.JobsChanged += args => uiContext.Send(new MethodInvoker(() => jobForm.OnJobsChanged(args)));
        }

        private static void SetEventHandlers([NotNull] IJobExecutionController jobController, [NotNull] RootDataProvider rootDataProvider, IDCUtility dcUtility)
        {
            // Only DC results cause a refresh. The stored copy is looked up again by the result's
            // Id and passed to AddOrUpdate, rather than using the result object itself.
            jobController.JobCompleted +=
                (job, result) =>
                    {
                        if(result is DC)
                        {
                            var dcResult = (DC)result;
                            var dc = dcUtility.FindDC(dcResult.Id);
                            rootDataProvider.AddOrUpdate(dc);
                        }
                    };
            // Failed jobs refresh their DC, so the list reflects any state the failure left
            // behind.
            jobController.JobFailed += (job, error) =>
                {
                    if(job is IDCJob)
                    {
                        var dcId = ((IDCJob)job).DCId;
                        var dc = dcUtility.FindDC(dcId);
                        // The null check skips DC ids that FindDC cannot resolve.
                        if(dc != null)
                            rootDataProvider.AddOrUpdate(dc);
                    }
                    // This is a separate check, not an else branch. A job that is both an IDCJob
                    // and an IRequestPackageJob with a critical-transaction package calls
                    // AddOrUpdate twice for the same DCId.
                    if(job is IRequestPackageJob)
                    {
                        var requestPackageJob = (IRequestPackageJob)job;
                        // Failed package requests refresh their DC only when the package is marked
                        // as a critical transaction. Other package failures leave rootDataProvider
                        // unchanged.
                        if(requestPackageJob.PackageInfo.IsCriticalTransaction)
                        {
                            var dc = dcUtility.FindDC(requestPackageJob.DCId);
                            if(dc != null)
                                rootDataProvider.AddOrUpdate(dc);
                        }
                    }
                };
        }
    }
}
