/*
 * Builds the application's central core object. The constructor takes every service by injection,
 * starts logging, export, file cleanup, classification updates and the background task scheduler,
 * and wires a pre-job hook onto a newly created job worker. It then submits startup metrics. After
 * construction the object mostly forwards calls: it hands out document-circulation cores by type,
 * runs queries through short-lived session containers and performs one-off account and certificate
 * updates. Dispose stops the scheduler started in the constructor, and the finalizer tries to
 * empty the temporary files directory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks;
using TelnoVik.GARLENOR.LandaNex.Core.DBSizeState;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Files;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.CertificateUpdaters;
using TelnoVik.GARLENOR.LandaNex.Core.Service.MemoryUsageLogger;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.Fns705;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Classification;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.Assemblies.Resolving;
using TelnoVik.GARLENOR.LandaNex.Tools.FileSystem;
using LandaNex.Common.Tools.Attributes;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net;
using TelnoVik.GARLENOR.LandaNex.Tools.Serialization;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    /// <summary>
    /// Query methods each open and dispose their own session container. Other members read fields
    /// assigned only during construction, except clientId and ClientVersion, which AssignClientInfo
    /// overwrites.
    /// </summary>
    [InstanceIsThreadSafe]
    public class LandaNexCore : IKELiteCore
    {
        /// <summary>
        /// Runs once before the type is first used, so CoreVersion, the shared logger and the
        /// assembly resolver are ready before any instance is built or logs.
        /// </summary>
        static LandaNexCore()
        {
            CoreVersion = typeof(LandaNexCore).Assembly.GetName().Version;
            log = LogManager.GetLogger("Core");
            AssemblyResolver.Initialize();
        }

        public LandaNexCore([NotNull] ILicenceInfoProvider licenceInfoProvider,
                          [NotNull] IAutoUpdatesChecker autoUpdatesChecker,
                          [NotNull] ISessionContainerFactory sessionContainerFactory,
                          [NotNull] IJobQueueManager jobQueueManager,
                          [NotNull] OldFnsCore oldFnsCore,
                          [NotNull] IAccountCore accountCore,
                          [NotNull] IBadDCCore badDCCore,
                          [NotNull] IDCCommonCore dcCommonCore,
                          [NotNull] IDCCoreManager coresManager,
                          [NotNull] IDCsStorage dcsStorage,
                          [NotNull] IWebTransportFactory webTransportFactory,
                          [NotNull] IJobExecutor jobExecutor,
                          [NotNull] IKELiteCoreSettings coreSettings,
                          [NotNull] ICertificatesUpdaterManager certificatesUpdaterManager,
                          [NotNull] IDocumentExporter documentExporter,
                          [NotNull] IDocumentContentFileRemover documentContentFileRemover,
                          [NotNull] IClassificationResourcesUpdater classificationResourcesUpdater,
                          [NotNull] IEmbargoDetector embargoDetector,
                          [NotNull] IBackgroundTasksQueueScheduler backgroundTasksQueueScheduler,
                          [NotNull] IStatisticsMetricsSender statisticsMetricsSender,
                          [NotNull] IFns705MetricsSender fns705MetricsSender,
                          [NotNull] ISessionMetricsSender sessionMetricsSender)
        {
            // The instance is discarded at once, so only the work done by its constructor matters;
            // it runs first so that later steps can log.
            new Log4netInitializer(GetType().Assembly);
            RunMemoryUsageLogger();

            var licenceInfo = licenceInfoProvider.GetLicenceInfo();
            LicenceInfo = licenceInfo;

            documentExporter.Init();

            documentContentFileRemover.Subscribe();

            classificationResourcesUpdater.Start();

            // Performance is logged when the process exits, not when this object is disposed, and
            // the handler stays registered for the rest of the process.
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => Performance.LogPerformance();

            this.sessionContainerFactory = sessionContainerFactory;

            JobQueueManager = jobQueueManager;

            JobExecutor = jobExecutor;

            // JobQueueManager and JobExecutor are assigned just above because the worker takes
            // them here; the worker also gets its own new BackgroundWorker and the embargo
            // detector.
            JobBackgroundWorker = new JobBackgroundWorker(JobQueueManager, JobExecutor, new BackgroundWorker(), embargoDetector);
            InitBackgroundWorker(JobBackgroundWorker, autoUpdatesChecker, webTransportFactory);

            this.backgroundTasksQueueScheduler = backgroundTasksQueueScheduler;
            this.sessionMetricsSender = sessionMetricsSender;

            OldFnsCore = oldFnsCore;
            AccountCore = accountCore;

            BadDCCore = badDCCore;
            DCCommonCore = dcCommonCore;
            DCsStorage = dcsStorage;

            this.coreSettings = coreSettings;
            this.certificatesUpdaterManager = certificatesUpdaterManager;
            this.coresManager = coresManager;

            // Runs only after every field is assigned, so work started by the scheduler finds a
            // fully built core; Dispose is the matching stop.
            StartSchedulers();

            // A new Guid is generated for each core instance, so every construction submits under
            // a fresh identifier.
            statisticsMetricsSender.TrySubmit(Guid.NewGuid());

            fns705MetricsSender.SubmitDCsCountMetrics();

            log.InfoFormat("LandaNexCore created");
        }

        private void StartSchedulers()
        {
            backgroundTasksQueueScheduler.Start();
        }

        public IJobExecutor JobExecutor { get; private set; }

        public IDCsStorage DCsStorage { get; private set; }

        public OldFnsCore OldFnsCore { get; private set; }

        public TCore GetDCCore<TCore>() where TCore : IDCCore
        {
            return coresManager.GetCore<TCore>();
        }

        public IDCCore GetDCCore(DCType dcType)
        {
            return coresManager.GetCore(dcType);
        }

        public IAccountCore AccountCore { get; private set; }

        public IBadDCCore BadDCCore { get; private set; }

        public IDCCommonCore DCCommonCore { get; private set; }

        /// <summary>
        /// Each call opens a new session container, runs the query through its IQueryManager and
        /// disposes the container once the result is returned.
        /// </summary>
        public List<T> Select<T>(Field[] selectFields, Type persistentObjectType, DbExpression whereExpression, bool distinct)
        {
            using(var sessionContainer = sessionContainerFactory.GetSessionContainer())
                return sessionContainer.Get<IQueryManager>().Select<T>(selectFields, persistentObjectType, whereExpression, distinct);
        }

        public long SelectCount(Field[] selectFields, Type persistentObjectType, DbExpression whereExpression, bool distinct)
        {
            using(var sessionContainer = sessionContainerFactory.GetSessionContainer())
                return sessionContainer.Get<IQueryManager>().SelectCount(selectFields, persistentObjectType, whereExpression, distinct);
        }

        public IJobQueueManager JobQueueManager { get; private set; }

        public IJobBackgroundWorker JobBackgroundWorker { get; private set; }

        public ILicenceInfo LicenceInfo { get; private set; }

        /// <summary>
        /// Every IDCFinder in the container whose DCType matches is asked for maxResults ids, and
        /// Take caps the combined sequence. Because SelectMany is lazy, once maxResults ids are
        /// reached no later finder is called: with maxResults 10 and a first finder returning 10,
        /// the second never runs. ToArray forces the query before the container is disposed. With
        /// no matching finder the result is an empty array.
        /// </summary>
        public IList<Guid> Find(DCType dcType, int maxResults, [NotNull] DbExpression expression)
        {
            using(var container = sessionContainerFactory.GetSessionContainer())
            {
                return container.GetAll<IDCFinder>()
                                .Where(t => t.DCType == dcType)
                                .SelectMany(t => t.Find(maxResults, expression))
                                .Take(maxResults)
                                .ToArray();
            }
        }

        public Version ClientVersion { get; private set; }

        /// <summary>
        /// clientId is set before the version is parsed. A null or malformed clientVersion
        /// therefore throws after clientId has changed but before ClientVersion, the log line and
        /// the metrics submission. new Version needs at least major.minor, for example "4.2".
        /// </summary>
        public void AssignClientInfo(string clientId, string clientVersion)
        {
            this.clientId = clientId;
            ClientVersion = new Version(clientVersion);

            log.Info($"ClientInfo assigned: ({this.clientId}, {ClientVersion})");
            sessionMetricsSender.SubmitClientInformation(clientId, clientVersion);
        }

        /// <summary>
        /// When auto-update is disabled in settings, the method returns an empty list without
        /// reading any accounts. Otherwise it passes the active accounts to the updater manager and
        /// copies the result into a list.
        /// </summary>
        public IList<IUpdatedCertificateInfo> UpdateCertificates()
        {
            if(!coreSettings.CertificatesAutoUpdateEnabled)
                return new List<IUpdatedCertificateInfo>();
            var activeAccounts = AccountCore.GetActiveAccounts();
            return certificatesUpdaterManager.UpdateCertificates(activeAccounts).ToList();
        }

        /// <summary>
        /// Runs the mass update of active accounts only while no value is stored under the marker
        /// parameter; once any value exists, later calls return an empty list. The stored value is
        /// the serialized UTC time of the run, but only its presence is checked. The update and the
        /// marker write share one committed session container.
        /// </summary>
        public IList<AccountUpdateInfo> UpdateActiveAccounts()
        {
            using(var sessionContainer = sessionContainerFactory.GetSessionCommitedContainer(concurrentTransaction: false))
            {
                var parametersManager = sessionContainer.Get<IParametersManager>();
                if(parametersManager.FindValue(accountsAresUpdatedParamName) == null)
                {
                    var updates = sessionContainer.Get<IAccountMassUpdateService>().UpdateActive();
                    var serializedUtcTime = new UtcSerializer().Serialize(DateTime.UtcNow);
                    parametersManager.SaveValue(accountsAresUpdatedParamName, serializedUtcTime);
                    return updates;
                }
            }
            return new List<AccountUpdateInfo>();
        }

        /// <summary>
        /// Stops the background task scheduler started by StartSchedulers.
        /// </summary>
        public void Dispose()
        {
            backgroundTasksQueueScheduler.Stop();
        }

        public static Version CoreVersion { get; }

        /// <summary>
        /// Jobs whose Account is set trigger an update check before they run; jobs with a null
        /// Account skip the check. When an update is available, the event args cancel the job,
        /// unfinished one-session jobs are removed and moved to the head of the queue, and the
        /// whole worker is cancelled.
        /// </summary>
        private void InitBackgroundWorker(IJobBackgroundWorker jobBackgroundWorker, IAutoUpdatesChecker autoUpdatesChecker, IWebTransportFactory webTransportFactory)
        {
            jobBackgroundWorker.BeforeJobExecution += (job, jobIndexCount, eventArgs) =>
                {
                    if(job.Account != null)
                    {
                        var updateIsAvailable = autoUpdatesChecker.CheckUpdates();
                        eventArgs.Cancel = updateIsAvailable;
                        if(updateIsAvailable)
                        {
                            JobQueueManager.RemoveNotFinishedOneSessionJobsAndMoveToHead();
                            jobBackgroundWorker.Cancel();
                        }
                    }
                };
        }

        private void RunMemoryUsageLogger()
        {
            memoryUsageLogger = new MemoryUsageLogger();
        }

        /// <summary>
        /// Name of the parameter whose presence marks that UpdateActiveAccounts has already done
        /// its mass update.
        /// </summary>
        private const string accountsAresUpdatedParamName = "AccountsAreUpdated_statReports";

        private string clientId;
        private MemoryUsageLogger memoryUsageLogger;

        private readonly IBackgroundTasksQueueScheduler backgroundTasksQueueScheduler;
        private readonly ISessionMetricsSender sessionMetricsSender;
        private readonly IDCCoreManager coresManager;
        private readonly ISessionContainerFactory sessionContainerFactory;
        private readonly IKELiteCoreSettings coreSettings;
        private readonly ICertificatesUpdaterManager certificatesUpdaterManager;
        private static readonly ILog log;

        /// <summary>
        /// Runs on the finalizer thread when the core is collected. The empty catch keeps a cleanup
        /// exception from escaping, because an unhandled exception in a finalizer ends the process.
        /// </summary>
        ~LandaNexCore()
        {
            try
            {
                DirectoryCleaner.TryCleanDirectory(ApplicationLocation.DataDefaultLocation.TempFilesDirectory.GetPath(), log);
            }
            catch
            {
            }
        }
    }
}
