/*
 * Downloads a newer set of classification resources from a server and installs it locally. Update
 * wraps UpdateInternal so that any exception is logged and reported as false. UpdateInternal reads
 * the installed version, fetches the list of available updates from the configured link, and asks
 * the selector for one that fits the running core version. It then downloads that update's package
 * and checks that the package's version.txt matches the version advertised in the list. Only after
 * that check passes is the package handed to the local manager. A new getter is created from the
 * factory on every run.
 */
using System;
using System.Collections.Generic;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Classification
{
    public class ClassificationResourcesFromServerUpdater : IClassificationResourcesFromServerUpdater
    {
        private static readonly ILog logger = LogManager.GetLogger("Classification");

        private readonly IKELiteCoreSettings coreSettings;
        private readonly ILocalClassificationResourcesManager localClassificationResourceManager;
        private readonly IRemoteClassificationResourcesGetterFactory remoteClassificationResourcesGetterFactory;
        private readonly IClassificationResourcesUpdateSelector classificationResourcesUpdateSelector;
        private readonly IClassificationVersionParser classificationVersionParser;
        /// <summary>
        /// Key of the package entry whose content must parse to the same version as the chosen list
        /// entry.
        /// </summary>
        private const string versionFileName = "version.txt";

        public ClassificationResourcesFromServerUpdater(IKELiteCoreSettingsProvider coreSettingsProvider,
            ILocalClassificationResourcesManager localClassificationResourceManager, IRemoteClassificationResourcesGetterFactory remoteClassificationResourcesGetterFactory,
            IClassificationResourcesUpdateSelector classificationResourcesUpdateSelector, 
            IClassificationVersionParser classificationVersionParser)
        {
            // The settings object is taken from the provider once here and is reused by every
            // Update call.
            coreSettings = coreSettingsProvider.Settings;
            this.localClassificationResourceManager = localClassificationResourceManager;
            this.remoteClassificationResourcesGetterFactory = remoteClassificationResourcesGetterFactory;
            this.classificationResourcesUpdateSelector = classificationResourcesUpdateSelector;
            this.classificationVersionParser = classificationVersionParser;
        }

        /// <summary>
        /// True means the local resources were actually replaced. False covers three cases: no
        /// suitable update, a rejected package, or any exception. Callers can tell these apart only
        /// from the log.
        /// </summary>
        public bool Update()
        {
            try
            {
                return UpdateInternal();
            }
            catch(Exception e)
            {
                logger.Error(e);
                return false;
            }
        }

        private bool UpdateInternal()
        {
            IRemoteClassificationResourcesGetter getter = remoteClassificationResourcesGetterFactory.Create();

            string updateLink = coreSettings.ClassificationResourcesUpdateLink;
            logger.Info("Запуск проверки наличия новой классификации по адресу: " + updateLink);
            var localVersion = localClassificationResourceManager.GetLocalVersion() ?? new Version(0, 0, 0, 0);
            logger.Debug($"Текущая версия классификации: {localVersion}.");
            ClassificationResourcesUpdates allUpdates = getter.GetAllUpdates(updateLink);
            // The selector returns the newest eligible entry, or null when no entry is both newer
            // and compatible with the core version.
            ClassificationResourcesUpdate suitableUpdate = classificationResourcesUpdateSelector.GetUpdate(LandaNexCore.CoreVersion, localVersion, allUpdates);
            if(suitableUpdate == null)
            {
                logger.Info("Подходящее обновление отсутствует.");
                return false;
            }
            logger.Debug("Выбрано подходящее обновление с версией " + suitableUpdate.Version + ".");
            // The package maps each archive entry's relative path to its content.
            IDictionary<string, IData> updatePackage = getter.GetUpdatePackage(suitableUpdate.Link);
            // When the package contents disagree with the list entry, the method returns before
            // anything local is touched.
            if(!UpdateVersionIsOK(updatePackage, suitableUpdate.Version))
            {
                return false;
            }

            // This is the only step that changes local state, and it is reached only after the
            // version check passes.
            localClassificationResourceManager.Update(updatePackage);
            logger.Info($"Ресурсы классификации успешно обновлены до версии {new Version(suitableUpdate.Version)}.");
            return true;
        }

        /// <summary>
        /// Returns false and logs an error when version.txt is missing or parses to a different
        /// version.
        /// </summary>
        private bool UpdateVersionIsOK(IDictionary<string, IData> updatePackage, string expectedVersion)
        {
            if(!updatePackage.TryGetValue(versionFileName, out var versionFile))
            {
                logger.Error($"В пакете обновления отсутствует файл {versionFileName}.");
                return false;
            }
            var versionFromUpdatePackare = classificationVersionParser.Parse(versionFile);
            // The comparison uses System.Version equality, so "2.1" and "2.1.0" differ: the first
            // has Build -1 and the second has Build 0. A malformed expectedVersion throws here,
            // and Update catches it.
            if(versionFromUpdatePackare != new Version(expectedVersion))
            {
                logger.Error($"Версия обновления ({expectedVersion}) не совпадает с версией внутри пакета ({versionFromUpdatePackare}).");
                return false;
            }
            return true;
        }
    }
}
