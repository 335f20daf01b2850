/*
 * Runs one classification maintenance pass. It first clears the local resources if the detector
 * asks for it, then tries a server update, and reloads the classification provider only when new
 * resources were installed. The order matters: clearing first means that a following download
 * finds no local version and treats any update as newer. A failure while clearing is logged and
 * does not stop the update attempt.
 */
using System;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Classification
{
    public class ClassificationResourcesUpdater : IClassificationResourcesUpdater
    {
        private readonly ILog log = LogManager.GetLogger("Classification");

        private readonly IClassificationResourcesFromServerUpdater classificationResourcesFromServerUpdater;
        private readonly IUpdatableClassificationProvider classificationProvider;
        private readonly ICleanClassificationResourcesDetector cleanClassificationResourcesDetector;
        private readonly ILocalClassificationResourcesManager localClassificationResourcesManager;

        public ClassificationResourcesUpdater(IClassificationResourcesFromServerUpdater classificationResourcesFromServerUpdater,
            IUpdatableClassificationProvider classificationProvider, ICleanClassificationResourcesDetector cleanClassificationResourcesDetector,
            ILocalClassificationResourcesManager localClassificationResourcesManager)
        {
            this.classificationResourcesFromServerUpdater = classificationResourcesFromServerUpdater;
            this.classificationProvider = classificationProvider;
            this.cleanClassificationResourcesDetector = cleanClassificationResourcesDetector;
            this.localClassificationResourcesManager = localClassificationResourcesManager;
        }

        public void Start()
        {
            // The cleaned mark is saved only after Remove returns without throwing, so a failed
            // Remove leaves the mark unsaved.
            if (cleanClassificationResourcesDetector.NeedCleaning())
            {
                try
                {
                    localClassificationResourcesManager.Remove();
                    cleanClassificationResourcesDetector.SaveCleanedSuccessfuly();
                }
                catch (Exception e)
                {
                    // The error is logged and swallowed, and the server update below still runs.
                    log.Error("Ошибка при попытке отчистить ресурсы классификации", e);
                }
            }
            // The provider reloads only when the server updater reports that resources were
            // replaced. Otherwise the current classification stays loaded.
            if (classificationResourcesFromServerUpdater.Update())
                classificationProvider.Update();
        }
    }
}
