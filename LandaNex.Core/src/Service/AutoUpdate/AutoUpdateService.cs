/*
 * Holds two pieces of update state for the whole process behind one reader-writer lock: the update
 * information last fetched from the default server, and a cached yes/no answer from the service on
 * whether this core version needs an update. CheckForUpdatesUsingDefaultServer stores the
 * information and GetAutoUpdateInfoFromDefaultServer reads it back, returning null until a check
 * has finished. The update flag is requested on the first LandaNexNeedsUpdate call and then served
 * from the cache. CreateSingleton assembles the shared Instance from concrete transport, URI and
 * client objects.
 */
using System;
using System.Threading;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders;
using LandaNex.Common.Tools.Attributes;
using TelnoVik.GARLENOR.LandaNex.Tools.LocalInformation;
using KE.API.Auth.Tools;
using KE.API.KEService;
using Kontur.LandaNex.Api.Client.V1.NeedUpdate;

#pragma warning disable RECS0130
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate
#pragma warning restore RECS0130
{
    [InstanceIsThreadSafe]
    public class AutoUpdateService : IAutoUpdateService
    {
        /// <summary>
        /// Created during type initialization, so an exception from CreateSingleton surfaces as a
        /// TypeInitializationException on first use of the class.
        /// </summary>
        public static readonly IAutoUpdateService Instance = CreateSingleton();

        /// <summary>
        /// Stays null until a request succeeds, so after a failed request the next call asks the
        /// service again.
        /// </summary>
        private bool? needUpdateCheckResults;
        private readonly IKELiteApiClientWithoutAuthenticationProvider landaNexApiClientWithoutAuthenticationProvider;
        private readonly IAutoUpdateInfoFetcherFactory autoUpdateInfoFetcherFactory;
        private AutoUpdateInfo autoUpdateInfoFromDefaultServer;
        private readonly ReaderWriterLock locker = new ReaderWriterLock();
        /// <summary>
        /// Milliseconds for every lock acquisition; ReaderWriterLock throws ApplicationException
        /// when the lock is not obtained in time.
        /// </summary>
        private const int timeout = 300000; // 5 минут

        private AutoUpdateService([NotNull] IAutoUpdateInfoFetcherFactory autoUpdateInfoFetcherFactory, [NotNull] IKELiteApiClientWithoutAuthenticationProvider landaNexApiClientWithoutAuthenticationProvider)
        {
            if (landaNexApiClientWithoutAuthenticationProvider == null)
                throw new ArgumentNullException("landaNexApiClientWithoutAuthenticationProvider");
            if (autoUpdateInfoFetcherFactory == null)
                throw new ArgumentNullException("autoUpdateInfoFetcherFactory");

            this.landaNexApiClientWithoutAuthenticationProvider = landaNexApiClientWithoutAuthenticationProvider;
            this.autoUpdateInfoFetcherFactory = autoUpdateInfoFetcherFactory;
        }

        public void CheckForUpdatesUsingDefaultServer()
        {
            // The fetch runs before the lock is taken, so readers are not held up while the
            // request is in flight. A fetch that throws leaves the stored information unchanged.
            var infoFromDefaultServer = autoUpdateInfoFetcherFactory.CreateAutoUpdateInfoFetcher(suppressUI: true).GetAutoUpdateInfoFromDefaultServer();

            locker.AcquireWriterLock(timeout);
            try
            {
                autoUpdateInfoFromDefaultServer = infoFromDefaultServer;
            }
            finally
            {
                locker.ReleaseWriterLock();
            }
        }

        public AutoUpdateInfo GetAutoUpdateInfoFromDefaultServer()
        {
            locker.AcquireReaderLock(timeout);
            try
            {
                return autoUpdateInfoFromDefaultServer;
            }
            finally
            {
                locker.ReleaseReaderLock();
            }
        }

        public bool LandaNexNeedsUpdate()
        {
            locker.AcquireReaderLock(timeout);
            try
            {
                // Fast path under the shared reader lock once a value is cached.
                if (needUpdateCheckResults.HasValue)
                    return needUpdateCheckResults.Value;
            }
            finally
            {
                locker.ReleaseReaderLock();
            }
            // Reached only on a cache miss, and only after the reader lock has been released.
            return RequestNeedUpdateFlag();
        }

        private bool RequestNeedUpdateFlag()
        {
            locker.AcquireWriterLock(timeout);
            try
            {
                // Checked again under the writer lock because another thread may have stored the
                // flag between the reader check and this point.
                if (needUpdateCheckResults != null)
                    return needUpdateCheckResults.Value;
                INeedUpdateClient needUpdateClient = landaNexApiClientWithoutAuthenticationProvider.Instance.V1.NeedUpdateClient;
                // The service is asked about LandaNexCore.CoreVersion; if Get throws, nothing is
                // cached and the exception leaves through the finally block.
                needUpdateCheckResults = needUpdateClient.Get(LandaNexCore.CoreVersion).Flag;
                return needUpdateCheckResults.Value;
            }
            finally
            {
                locker.ReleaseWriterLock();
            }
        }

        private static IAutoUpdateService CreateSingleton()
        {
            var webTransportFactory = new EmptyAuthenticationHttpConnectorFactory(new AuthenticationExceptionDetector());
            var jsonSerializerSettingsFactory = new KE.API.Tools.Json.JsonSerializerSettingsFactory();
            var defaultServerNameProvider = new DefaultServerNameProvider(new LocalInformationProvider());
            var rootDescriptionRetriever = new KEServiceRootDescriptionRetriever(new KEServiceUrl(), webTransportFactory);
            var landaNexApiUriProvider = new LandaNexApiUriProvider(rootDescriptionRetriever);
            return new AutoUpdateService(new AutoUpdateInfoFetcherFactory(), new LandaNexApiClientWithoutAuthenticationProvider(webTransportFactory, jsonSerializerSettingsFactory, defaultServerNameProvider, landaNexApiUriProvider));
        }
    }
}
