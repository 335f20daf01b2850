/*
 * Registers services with a RoboContainer configurator through a set of extension methods, each
 * adding one group of bindings: factory-built singletons for formats, settings and cached API
 * clients, direct plugin-to-implementation mappings, reuse rules for background task handlers and
 * non-singleton services, and exclusions drawn from static type lists. Most factory lambdas run
 * inside the container at resolution time and fetch their own dependencies through container.Get,
 * so one registration can rely on another, as the subdivision checker does on the opportunities
 * provider. Several services are built with their own in-memory cache, whose lifetime is fixed
 * when the service instance is created.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using KE.API.Tools.Json;
using LandaNex.Common.Tools.Caching;
using Kontur.FormsClassification.Core;
using Kontur.LandaNex.Api.Client.V1.LandaNexWebEditorTimeouts.POCOs;
using log4net;
using RoboContainer.Core;
using TelnoVik.GARLENOR.LandaNex.Tools.Types;
using TelnoVik.GARLENOR.Cryptography.CryptoApi;
using TelnoVik.GARLENOR.LandaNex.Core.Auth.Sid;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Timeouts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.ExternalServices;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities.Converters;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common;
using TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;
using TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Core.Container
{
    /// <summary>
    /// Groups container setup into separate extension methods on IContainerConfigurator; each adds
    /// bindings to the given configurator, and all of them except RegisterSettingsDependencies
    /// throw ArgumentNullException when it is null.
    /// </summary>
    public static class IContainerConfiguratorExtensions
    {
        /// <summary>
        /// Both formats services are singletons per container; the classification provider is the
        /// updatable provider resolved under its narrower interface.
        /// </summary>
        public static void RegisterSingletonsForFormatsDependencies([NotNull] this IContainerConfigurator configurator)
        {
            // The guard runs before any registration, so a null configurator leaves nothing partly
            // registered.
            if(configurator == null) throw new ArgumentNullException("configurator");
            // The factory asks the container for IUpdatableClassificationProvider, but with the
            // singleton policy it runs once per container, so every IClassificationProvider
            // consumer in that container shares one instance.
            configurator
                .ForPlugin<IClassificationProvider>()
                .UseInstanceCreatedBy((container, type, contracts) => container.Get<IUpdatableClassificationProvider>())
                .ReusePluggable(ReusePolicy.SingletonForContainer);

            // The documents creator comes from a factory once per container, so Create runs only
            // on first resolution.
            configurator
                .ForPlugin<IKELiteDocumentsCreator>()
                .UseInstanceCreatedBy((container, type, contracts) =>
                                      container.Get<IKELiteDocumentsCreatorFactory>().Create())
                .ReusePluggable(ReusePolicy.SingletonForContainer);
        }

        /// <summary>
        /// Unlike the other methods, this one does not check the configurator for null before use.
        /// </summary>
        public static void RegisterSettingsDependencies([NotNull] this IContainerConfigurator configurator)
        {
            // Location settings always use the process-wide static instance, whatever container
            // asks for them.
            configurator
                .ForPlugin<IXmlSettingsService<LocationsSettings>>()
                .UseInstanceCreatedBy(
                    (container, type, contracts) => LocationsSettingsXmlServiceSingleton.Instance
                                                    );
            // The reporting API settings service fixes loaded values, saves them back on read, and
            // caches them; the builder steps run in the written order before Build.
            configurator
                .ForPlugin<IXmlSettingsService<ReportingApiSettings>>()
                .UseInstanceCreatedBy(
                    (container, type, contracts) => container
                                                    .Get<IXmlSettingsServiceBuilder<ReportingApiSettings>>()
                                                    .NextXmlSettingsService(container.Get<ReportingApiSettingsFileProvider>(),
                                                                            container.Get<ReportingApiSettingsFactory>())
                                                    .WithSettingsFixing(container.Get<ReportingApiSettingsFixer>())
                                                    .WithSavingOnGet()
                                                    .WithCaching()
                                                    .Build()
                                                    );
        }

        /// <summary>
        /// Builds long-lived services that each own a named MemoryCache; because the caches are
        /// created inside the factories and the singleton policy applies, there is one cache per
        /// container rather than one per consumer.
        /// </summary>
        public static void RegisterSingletonsForRemainingDependencies([NotNull] this IContainerConfigurator configurator)
        {
            if(configurator == null) throw new ArgumentNullException("configurator");

            // Opportunities are cached under the name Opportunities for 30 minutes; the
            // subdivision checker registered below resolves IOpportunitiesProvider from the same
            // container and so shares this instance and its cache.
            configurator
                .ForPlugin<IOpportunitiesProvider>()
                .UseInstanceCreatedBy((container, type, contracts) =>
                                      new OpportunitiesProvider(new MemoryCache<OpportunitiesCacheKey, Service.LandaNexApi.Opportunities.Opportunities>("Opportunities", TimeSpan.FromMinutes(30)),
                                                                container.Get<IKELiteApiClientFactory>(),
                                                                container.Get<IOpportunitiesConverter>()))
                .ReusePluggable(ReusePolicy.SingletonForContainer);

            // The certificates cache is the only registration here built on a CachedDataRetriever;
            // its timing input is the Tick method of a CallTimeDetector given 30 minutes in ticks,
            // that is 30 × 60 × 10,000,000 = 18,000,000,000.
            configurator
                .ForPlugin<Tool.CertificatesInquiring.CertificatesCache>()
                .UseInstanceCreatedBy((container, type, contracts) =>
                                      new Tool.CertificatesInquiring.CertificatesCache(new CachedDataRetriever<string, Cryptography.Certificate[]>(new CallTimeDetector(TimeSpan.FromMinutes(30).Ticks).Tick)))
                .ReusePluggable(ReusePolicy.SingletonForContainer);

            // The checker keeps a bool per StatSeparateSubdivisionOrgCacheKey for 30 minutes and
            // combines a database query executor with the shared opportunities provider.
            configurator
                .ForPlugin<IStatSeparateSubdivisionOrgSelectorChecker>()
                .UseInstanceCreatedBy((container, type, contracts) =>
                                      new StatSeparateSubdivisionOrgSelectorChecker(container.Get<IDBQueryExecutor>(),
                                                                                    container.Get<IOpportunitiesProvider>(),
                                                                                    new MemoryCache<StatSeparateSubdivisionOrgCacheKey, bool>("StatSeparateSubdivisionOrgSelectorChecker",
                                                                                                                                              TimeSpan.FromMinutes(30))))
                .ReusePluggable(ReusePolicy.SingletonForContainer);

            // Session ids are held as strings in a 30-minute cache keyed by SessionIdCacheKey,
            // next to the session id provider factory that produces them.
            configurator
                .ForPlugin<ISidRequester>()
                .UseInstanceCreatedBy((container, type, contracts) =>
                                      new SidRequester(container.Get<ISessionIdProviderFactory>(),
                                                       new MemoryCache<SessionIdCacheKey, string>("Sid", TimeSpan.FromMinutes(30))))
                .ReusePluggable(ReusePolicy.SingletonForContainer);

            // Timeouts are fetched through the client provider that works without authentication
            // and cached as DTOs for 30 minutes per key.
            configurator
                .ForPlugin<IKELiteWebEditorTaskExceptionTimeoutsProvider>()
                .UseInstanceCreatedBy((container, type, contracts) =>
                                      new LandaNexWebEditorTaskExceptionTimeoutsProvider(container
                                                                                       .Get<IKELiteApiClientWithoutAuthenticationProvider>()
                                                                                       , new MemoryCache<LandaNexWebEditorTimeoutsCacheKey, LandaNexWebEditorTimeoutsDTO>("LandaNexWebEditorTaskExceptionTimeoutsProvider",
                                                                                                                                                                                      TimeSpan.FromMinutes(30))))
                .ReusePluggable(ReusePolicy.SingletonForContainer);

            // No reuse policy is set here, unlike the cached services above, so the container's
            // default reuse applies to the account requester.
            configurator
                .ForPlugin<IAccountRequester>()
                .UseInstanceCreatedBy((container, type, contracts) =>
                {
                    // The parser's serializer settings are built for the LandaNex service so error
                    // bodies from that API are read with matching JSON settings.
                    var responseExceptionParser =
                        new LandaNexApiWebExceptionResponseParser(new JsonSerializerWrapper(container.Get<IJsonSerializerSettingsFactory>().CreateFor(ServiceName.LandaNex)));
                    // A new parser and serializer wrapper are built each time this factory runs,
                    // since both are created inside the lambda.
                    return new AccountRequester(container.Get<IKELiteApiClientFactory>(), responseExceptionParser);
                });

            // Like the account requester, this binding sets no reuse policy, so how often the
            // wrapper and its parser are rebuilt depends on the container's default.
            configurator
                .ForPlugin<ICheckTasksFacade>()
                .UseInstanceCreatedBy((container, type, contracts) =>
                {
                    // The concrete facade is resolved by its class, not by the interface, so the
                    // container does not hand back this wrapper again and recurse.
                    var checkTasksFacade = container.Get<CheckTasksFacade>();
                    var responseExceptionParser =
                        new LandaNexApiWebExceptionResponseParser(new JsonSerializerWrapper(container.Get<IJsonSerializerSettingsFactory>().CreateFor(ServiceName.LandaNex)));
                    // The returned wrapper adds API error parsing around the concrete facade;
                    // callers of the interface always get the wrapped version.
                    return new CheckTasksFacadeWithExceptionHandling(checkTasksFacade, responseExceptionParser, container.Get<IDCOrganizationProvider>());
                });

            // No reuse policy is set here either; each run of this factory builds a new detector
            // with its own logging delegate.
            configurator
                .ForPlugin<ICryptParametersDetector>()
                .UseInstanceCreatedBy((container, type, contracts) =>
                {
                    // The logger is resolved once per detector creation; the delegate ignores the
                    // certificate argument and logs only the message at Info level.
                    var cryptLog = LogManager.GetLogger("Crypt");
                    var logInformation = new LogInformation((message, certificate) => cryptLog.Info(message));
                    return new CryptParametersDetector(logInformation);
                });

            // The cache lifetime is read from LandaNexCoreSettingsProvider when the factory runs;
            // because the getter is a singleton per container, a setting of 15 gives a 15-minute
            // cache that stays at 15 for that container even if the setting changes later.
            configurator
                .ForPlugin<IUsersCertificatesGetter>()
                .UseInstanceCreatedBy((container, type, contracts) =>
                                       new UsersCertificatesGetter(container.Get<IKELiteApiClientFactory>(),
                                                                   new MemoryCache<UserCertificatesCacheKey, IDictionary<string, ICertificate>>("UserCertificates",
                                                                                                                             TimeSpan.FromMinutes(LandaNexCoreSettingsProvider.Instance.Settings
                                                                                                                                                                            .CertificatesForEncryptCacheTimeInMinutes))))
                .ReusePluggable(ReusePolicy.SingletonForContainer);

            // Access results are cached as bools for only one minute, shorter than the 30 minutes
            // used by the other caches here, and the checker also uses the default server name and
            // the API URI provider.
            configurator
                .ForPlugin<ILandanexApiAccessChecker>()
                .UseInstanceCreatedBy(
                    (container, type, contracts) => new LandanexApiAccessChecker(
                        new MemoryCache<ApiAccessCacheKey, bool>("ApiAccess", TimeSpan.FromMinutes(1)),
                        container.Get<IDefaultServerNameProvider>(),
                        container.Get<IKELiteApiUriProvider>()
                        )).ReusePluggable(ReusePolicy.SingletonForContainer);

            // The holder keeps one IExternalServiceUriProvider per ServerNameCacheKey for 30
            // minutes, built from the client provider that works without authentication.
            configurator
                .ForPlugin<IExternalServiceUriProviderHolder>()
                .UseInstanceCreatedBy((container, type, contracts) =>
                                      new ExternalServiceUriProviderHolder(container.Get<IKELiteApiClientWithoutAuthenticationProvider>(),
                                                                           new MemoryCache<ServerNameCacheKey, IExternalServiceUriProvider>("IExternalServiceUriProvider",
                                                                                                                                            TimeSpan.FromMinutes(30))))
                .ReusePluggable(ReusePolicy.SingletonForContainer);
        }

        /// <summary>
        /// Maps manager and checker interfaces straight to implementation types with UsePluggable,
        /// with no factories, so the container builds these classes and their dependencies itself.
        /// </summary>
        public static void RegisterPluginsWithNHibernateServiceDependency([NotNull] this IContainerConfigurator configurator)
        {
            if(configurator == null) throw new ArgumentNullException("configurator");

            // Both the interface and the base class map to DCManagerBase, so asking for either
            // gives the same concrete type.
            configurator.ForPlugin<IDCManager>().UsePluggable<DCManagerBase>();
            configurator.ForPlugin<DCManagerBase>().UsePluggable<DCManagerBase>();
            // The closed generic IDCManager<IFns534ReportDC> is bound separately from the
            // non-generic IDCManager and resolves to Fns534ReportManager.
            configurator.ForPlugin<IDCManager<IFns534ReportDC>>().UsePluggable<Fns534ReportManager>();
            configurator.ForPlugin<IDocumentContentManager>().UsePluggable<DocumentContentManager>();
            configurator.ForPlugin<ISubjectManager>().UsePluggable<SubjectManager>();
            configurator.ForPlugin<IPFRSubjectManager>().UsePluggable<PFRSubjectManager>();
            // Protocol saving and async checking are bound per document circulation type through
            // their generic arguments, IStatReportDC and IFnsIonDC respectively.
            configurator.ForPlugin<ICheckProtocolSaver<IStatReportDC>>().UsePluggable<ProviderProtocolSaver>();
            configurator.ForPlugin<IDCAsyncChecker<IFnsIonDC>>().UsePluggable<Fns534IonAsyncChecker>();
        }

        /// <summary>
        /// Finds handler classes by scanning for heirs of IBackgroundTaskHandler when this method
        /// is called, so handlers are not listed here by name.
        /// </summary>
        public static void ConfigureBackgroundTaskHandlers([NotNull] this IContainerConfigurator configurator)
        {
            if (configurator == null) throw new ArgumentNullException("configurator");
            // Every handler type found by scanning is set to never be reused, so each resolution
            // creates a fresh handler and no state carries over between runs.
            var backgroundTasksTypes = new LandaNexTypesProvider().GetHeirClasses(typeof(BackgroundTasks.IBackgroundTaskHandler));
            // If the scan finds no heirs, the loop does nothing and no handler gets a policy.
            foreach (var taskHandlerType in backgroundTasksTypes)
                configurator.ForPluggable(taskHandlerType).ReuseIt(new NeverForAnyContainerReusePolicy());
        }

        /// <summary>
        /// Applies the static exclusion map from NotPluggableTypesProvider, working at two levels:
        /// per interface and per implementation type.
        /// </summary>
        public static void ConfigureTypesToIgnore([NotNull] this IContainerConfigurator configurator)
        {
            if (configurator == null) throw new ArgumentNullException("configurator");
            // For each interface, the listed implementations are excluded from plugin lookup, and
            // each such type is also marked as not pluggable on its own.
            foreach (var interfaceToImplementations in NotPluggableTypesProvider.InterfaceToImplementationsMap)
            {
                // The interface itself still gets the per-container singleton policy, so whatever
                // implementation remains after the exclusions is shared within a container.
                configurator
                    .ForPlugin(interfaceToImplementations.Key)
                    .DontUse(interfaceToImplementations.Value)
                    .ReusePluggable(ReusePolicy.SingletonForContainer);

                // An empty implementation list skips this loop, leaving only the interface-level
                // settings above.
                foreach (var implementationType in interfaceToImplementations.Value)
                {
                    configurator
                        .ForPluggable(implementationType)
                        .DontUseIt()
                        .ReuseIt(ReusePolicy.SingletonForContainer);
                }
            }
        }

        public static void ConfigureTypesWithoutAutoSearch([NotNull] this IContainerConfigurator configurator)
        {
            if (configurator == null) throw new ArgumentNullException("configurator");
            // These plugins must be bound explicitly, because automatic search for implementations
            // is turned off for them.
            foreach (var type in NoAutoSearchTypesProvider.Types)
            {
                // Each listed plugin is also made a per-container singleton, so the one instance
                // resolved for it is shared within that container.
                configurator
                    .ForPlugin(type)
                    .UsePluggablesAutosearch(false)
                    .ReusePluggable(ReusePolicy.SingletonForContainer);
            }
        }

        /// <summary>
        /// Only the reuse policy changes here; which implementation serves IAccountPersistService
        /// is left to the container's usual lookup.
        /// </summary>
        public static void ConfigureNotSingletonTypes([NotNull] this IContainerConfigurator configurator)
        {
            if (configurator == null) throw new ArgumentNullException("configurator");
            // Account persistence is created anew on every resolution instead of being shared as a
            // singleton.
            configurator
                .ForPlugin<IAccountPersistService>()
                .ReusePluggable(new NeverForAnyContainerReusePolicy());
        }
    }
}
