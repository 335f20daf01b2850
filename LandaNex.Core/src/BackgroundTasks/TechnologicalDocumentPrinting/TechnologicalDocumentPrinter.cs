/*
 * Runs one technological printing pass for a background task: it loads the task's data, gets the
 * existing print task or starts a new one, has the validator check the status, and then loads the
 * printed form. The validator throws for every status except success, so loading happens only for
 * a finished print task. Data that is not actual, such as when the document is gone and local
 * deletion is allowed, ends the pass without an error.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public class TechnologicalDocumentPrinter : ITechnologicalDocumentPrinter
    {
        public TechnologicalDocumentPrinter(
            [NotNull] ITechnologicalDocumentPrintingBackgroundTaskDataProvider technologicalDocumentPrintingBackgroundTaskDataProvider,
            [NotNull] ITechnologicalDocumentPrintingFacade technologicalDocumentPrintingFacade,
            [NotNull] ITechnologicalDocumentPrintTaskValidator technologicalDocumentPrintTaskValidator,
            [NotNull] ITechnologicalDocumentPrintTaskLoader technologicalDocumentPrintTaskLoader,
            [NotNull] IKELiteCoreSettingsProvider settingsProvider)
        {
            this.technologicalDocumentPrintingBackgroundTaskDataProvider = technologicalDocumentPrintingBackgroundTaskDataProvider ?? throw new ArgumentNullException(nameof(technologicalDocumentPrintingBackgroundTaskDataProvider));
            this.technologicalDocumentPrintingFacade = technologicalDocumentPrintingFacade ?? throw new ArgumentNullException(nameof(technologicalDocumentPrintingFacade));
            this.technologicalDocumentPrintTaskValidator = technologicalDocumentPrintTaskValidator ?? throw new ArgumentNullException(nameof(technologicalDocumentPrintTaskValidator));
            this.technologicalDocumentPrintTaskLoader = technologicalDocumentPrintTaskLoader ?? throw new ArgumentNullException(nameof(technologicalDocumentPrintTaskLoader));
            this.settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
        }

        public void PrintFor(BackgroundTask task)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));

            var backgroundTaskData = technologicalDocumentPrintingBackgroundTaskDataProvider.GetFor(task);
            // Data that is not actual carries a null Data value, so returning here keeps that null
            // from reaching the facade.
            if (!backgroundTaskData.IsActual)
                return;
            var data = backgroundTaskData.Data;
            var printTask =
                technologicalDocumentPrintingFacade.GetOrCreatePrintTask(task, data);
            technologicalDocumentPrintTaskValidator.Validate(task, data, printTask);
            // When the settings allow local deletion, the data is read again after validation, and
            // the pass stops if it is no longer actual. The loader still receives the first data
            // object, not the re-read one.
            if (settingsProvider.Settings.LandaNexAllowToDeleteLocalDC)
            {
                if(!technologicalDocumentPrintingBackgroundTaskDataProvider.GetFor(task).IsActual)
                    return;
            }
            technologicalDocumentPrintTaskLoader.LoadPrintedForm(data, printTask);
        }

        private readonly ITechnologicalDocumentPrintingBackgroundTaskDataProvider technologicalDocumentPrintingBackgroundTaskDataProvider;
        private readonly ITechnologicalDocumentPrintingFacade technologicalDocumentPrintingFacade;
        private readonly ITechnologicalDocumentPrintTaskValidator technologicalDocumentPrintTaskValidator;
        private readonly ITechnologicalDocumentPrintTaskLoader technologicalDocumentPrintTaskLoader;
        private readonly IKELiteCoreSettingsProvider settingsProvider;
    }
}
