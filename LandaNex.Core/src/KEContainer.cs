/*
 * Holds the process-wide dependency container and builds it on first class use. Create scans the
 * company's loaded assemblies, the calling assembly and those with a given name prefix. It then
 * registers singletons, binds fixed instances for settings and auto-update, and applies further
 * configuration extensions. Instance returns the stored container and only rebuilds it after Reset
 * has cleared the field.
 */
using System;

using RoboContainer.Core;
using RoboContainer.Impl;

using TelnoVik.GARLENOR.LandaNex.Core.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Jobs;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Adding;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Files;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.Cryptography.Capicom;
using TelnoVik.GARLENOR.Cryptography.CryptoApi;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public static class KEContainer
    {
        [Obsolete("Сброс контейнера - это явный костыль. Только для функциональных тестов, где подменяются базы")]
        public static void Reset()
        {
            instance = null;
        }

        /// <summary>
        /// The field is filled by its static initializer, so this rebuild path is reached only
        /// after Reset.
        /// </summary>
        public static IContainer Instance { get { return instance ?? (instance = Create()); } }

        private static IContainer Create()
        {
            return new RoboContainer.Core.Container(cfg =>
                {
                    cfg.ScanLoadedCompanyAssemblies();
                    cfg.ScanCallingAssembly();
                    cfg.ScanLoadedAssembliesWithPrefix("ReportsSender");
                    RegisterSingletons(cfg);
                    cfg.RegisterPluginsWithNHibernateServiceDependency();
                    // The lambda reads the static field when the provider is resolved, not when
                    // the container is configured. It therefore wraps whatever container is stored
                    // at that time.
                    cfg.ForPlugin<IContainerProvider>().UseInstanceCreatedBy((container, type, contracts) => new ContainerProvider(instance));
                    cfg.ForPlugin<IAutoUpdateService>().UseInstance(AutoUpdateService.Instance);
                    cfg.ForPlugin<IConnectionSetting>().UseInstance(LandaNexCoreSettingsProvider.Instance.Settings);
                    cfg.ForPlugin<IKELiteCoreSettings>().UseInstance(LandaNexCoreSettingsProvider.Instance.Settings);
                    cfg.ForPlugin<IKELiteCoreSettingsProvider>().UseInstance(LandaNexCoreSettingsProvider.Instance);
                    // The one worker is the core's, whose update check stops the run when an update is required.
                    cfg.ForPlugin<IJobBackgroundWorker>().UseInstanceCreatedBy((container, type, contracts) => container.Get<IKELiteCore>().JobBackgroundWorker);
                    cfg.ConfigureNotSingletonTypes();
                    cfg.ConfigureBackgroundTaskHandlers();
                    cfg.ConfigureTypesToIgnore();
                    cfg.ConfigureTypesWithoutAutoSearch();
                }
            );
        }

        private static void RegisterSingletons(IContainerConfigurator cfg)
        {
            // For each interface to implementation pair, the implementation is made reusable, and
            // the interface resolves by fetching that implementation. As a result, asking for the
            // interface or for the concrete type yields the same single instance.
            foreach(var pair in SingletonTypesProvider.InterfaceToImplementationMap)
            {
                cfg.ForPluggable(pair.Value).ReuseIt();
                // The loop variable is new on each pass, so each lambda keeps its own pair.
                cfg.ForPlugin(pair.Key).UseInstanceCreatedBy((container, type, contracts) => container.Get(pair.Value)).ReusePluggable();
            }
            cfg.RegisterSingletonsForFormatsDependencies();
            cfg.RegisterSettingsDependencies();
            cfg.RegisterSingletonsForRemainingDependencies();
        }

        /// <summary>
        /// Built eagerly when the class is first used, so Instance normally returns this container.
        /// </summary>
        private static IContainer instance = Create();
    }
}
