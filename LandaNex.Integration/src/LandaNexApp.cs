/*
 * Gives integrators one application object that creates the core and then serves named services
 * from the container's ServiceManager. Initialize creates the core once, under a lock and through
 * IntergationInvoker, so failures reach the caller as IntegrationApplicationException.
 * InitializeAsync runs the same Initialize on a BackgroundWorker and reports the outcome to a
 * late-bound callback. GetAvailableServices and GetService throw until an Initialize has finished,
 * and Shutdown disposes the core and drops the instance's state.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Integration
{
    /// <summary>
    /// Process-wide singleton; Shutdown clears the instance, so the next GetLandaNexApp builds a
    /// fresh one.
    /// </summary>
    [ComVisible(false)]
    public class LandaNexApp : IKELiteApp
    {
        [NotNull]
        public static IKELiteApp GetLandaNexApp()
        {
            // Double-checked creation; AppInstance is volatile, so a thread that skips the lock
            // sees a fully constructed instance.
            if (AppInstance == null)
                lock (SyncRootCreateApp)
                {
                    if (AppInstance == null)
                        AppInstance = new LandaNexApp();
                }
            return AppInstance;
        }

        public string ApplicationVersion
        {
            get { return appVersion; }
        }

        public void Initialize(string clientId, string clientVersion)
        {
            if (!initialized)
                lock (SyncRootInitializeApp)
                {
                    if (!initialized)
                    {
                        // On failure Invoke rethrows a wrapped exception, so the flag below is not
                        // set and a later call tries again.
                        IntergationInvoker.Invoke(() =>
                            {
                                coreInitializer.CreateCore(clientId, clientVersion);
                                // Assigned only after the core exists; this field is also what
                                // UsageWithoutInitializationAssert tests.
                                serviceManager = KEContainer.Instance.Get<ServiceManager>();
                            });
                    }
                    initialized = true;
                }
        }

        [SuppressMessage("ReSharper", "ObjectCreationAsStatement")]
        public void InitializeAsync(string clientId, string clientVersion, object callback)
        {
            // A call made while a run is in progress is ignored and its callback is not stored, so
            // only the running call's callback is notified.
            if (backgroundWorker.IsBusy)
                return;
            // Stored before the run starts because the completion handler reads this field, not an
            // argument.
            this.callback = callback;
            backgroundWorker.RunWorkerAsync(new BackgroundWorkerArgs
            {
                ClientId = clientId,
                ClientVersion = clientVersion
            });
        }

        public void Shutdown()
        {
            try
            {
                var currentInitializer = coreInitializer;
                if (currentInitializer == null) return;
                // Core throws CoreInitializationException when the core was never created; the
                // finally still clears the state and the exception then reaches the caller.
                currentInitializer.Core.Dispose();
            }
            finally
            {
                // With serviceManager null, GetAvailableServices and GetService on this instance
                // throw after shutdown.
                serviceManager = null;
                coreInitializer = null;
                AppInstance = null;
            }
        }

        [NotNull]
        public ICollection<string> GetAvailableServices()
        {
            UsageWithoutInitializationAssert();
            return IntergationInvoker.Invoke(() => serviceManager.GetAvailableServices());
        }

        [CanBeNull]
        public IService GetService([NotNull] string serviceName)
        {
            UsageWithoutInitializationAssert();
            return IntergationInvoker.Invoke(() => serviceManager.GetService(serviceName));
        }

        private void UsageWithoutInitializationAssert()
        {
            if (serviceManager == null)
                throw new IntegrationApplicationException(usageWithoutInitializationMessage);
        }

        private struct BackgroundWorkerArgs
        {
            public string ClientId;
            public string ClientVersion;
        }

        private LandaNexApp()
        {
            coreInitializer = new IntegratorsLandaNexCoreInitializer();
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.RunWorkerCompleted += OnRunWorkerComleted;
            backgroundWorker.DoWork += DoWork;
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            var arguments = (BackgroundWorkerArgs)e.Argument;
            // Runs on the worker thread; an exception from Initialize is captured by
            // BackgroundWorker into e.Error of the completion event rather than thrown here.
            Initialize(arguments.ClientId, arguments.ClientVersion);
        }

        private void OnRunWorkerComleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (callback == null)
                return;
            // Success means DoWork ended without an exception and the run was not cancelled.
            var success = e.Error == null && !e.Cancelled;
            // An empty member name makes InvokeMember call the default member of the callback
            // object, passing success and the message.
            callback.GetType().InvokeMember(string.Empty, BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, callback,
                                            new object[] { success, GetCallbackMessage(e) });
        }

        private static string GetCallbackMessage(RunWorkerCompletedEventArgs e)
        {
            var exception = e.Error;
            // Example: a failed Initialize yields false with the full ToString of the wrapped
            // exception, including the inner stack; a success yields true with an empty string.
            if (exception != null)
                return exception.ToString();
            if (e.Cancelled)
                return "Operation has been canceled";
            return string.Empty;
        }

        private object callback;
        private volatile IntegratorsLandaNexCoreInitializer coreInitializer;
        private readonly BackgroundWorker backgroundWorker;
        /// <summary>
        /// Guarded by SyncRootInitializeApp; Shutdown does not reset it, so Initialize on this same
        /// instance afterwards does nothing.
        /// </summary>
        private bool initialized;
        private volatile ServiceManager serviceManager;
        private static volatile IKELiteApp AppInstance;
        private static readonly object SyncRootCreateApp = new object();
        private static readonly object SyncRootInitializeApp = new object();
        private const string usageWithoutInitializationMessage = "Использование LandaNexApp без инициализации.";
        /// <summary>
        /// Taken from the core version, not from an assembly version.
        /// </summary>
        private readonly string appVersion = LandaNexCore.CoreVersion.ToString();
    }
}
