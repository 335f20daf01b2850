/*
 * Creates and updates the background tasks that drive technological printing, keeping the print
 * task id and its creation time in the task's parameter dictionary. Parameters always go through
 * the converter: they are read into a typed object, changed, written back, and then the task is
 * saved through the background task manager. Any failure while building or saving is logged and
 * caught here, so callers get no exception when the save fails.
 */
using System;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public class TechnologicalDocumentPrintingBackgroundTaskManager : ITechnologicalDocumentPrintingBackgroundTaskManager
    {
        public TechnologicalDocumentPrintingBackgroundTaskManager(
            [NotNull] ITechnologicalDocumentsPrintingBackgroundTaskParametersConverter technologicalDocumentsPrintingBackgroundTaskParametersConverter,
            [NotNull] IBackgroundTaskManager backgroundTaskManager)
        {
            this.technologicalDocumentsPrintingBackgroundTaskParametersConverter = technologicalDocumentsPrintingBackgroundTaskParametersConverter ?? throw new ArgumentNullException(nameof(technologicalDocumentsPrintingBackgroundTaskParametersConverter));
            this.backgroundTaskManager = backgroundTaskManager ?? throw new ArgumentNullException(nameof(backgroundTaskManager));
        }

        public void CreateFor(IDocument document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            try
            {
                // The handler type ties the new task to
                // TechnologicalDocumentPrintingBackgroundTaskHandler, and a new task starts with
                // no print task id and no creation time.
                var task = new BackgroundTask(taskHandlerType);
                var taskParameters = new TechnologicalDocumentsPrintingBackgroundTaskParameters
                {
                    TaskId = null,
                    DocumentId = document.Id,
                    PrintTaskCreationDateTime = null
                };
                task.SetParameters(technologicalDocumentsPrintingBackgroundTaskParametersConverter.ToDictionary(taskParameters));
                backgroundTaskManager.SaveOrUpdate(task);
            }
            catch (Exception e)
            {
                log.Error($"Error while trying to create task with handler '{taskHandlerType}'. [DocumentId: '{document.Id}']", e);
            }
        }

        public void SetTaskId(BackgroundTask task, IDocument document, Guid taskId)
        {
            // The creation time comes from the local clock at the moment the id is stored, not
            // from any time the print task itself reports.
            UpdateTask(task, document, taskId, DateTime.Now);
        }

        public void RemoveTaskIdFor(BackgroundTask task, IDocument document)
        {
            // Both the id and the creation time are reset to null through the default arguments of
            // UpdateTask.
            UpdateTask(task, document);
        }

        private static readonly Type taskHandlerType = typeof(TechnologicalDocumentPrintingBackgroundTaskHandler);
        private static readonly ILog log = LogManager.GetLogger("");
        private readonly ITechnologicalDocumentsPrintingBackgroundTaskParametersConverter technologicalDocumentsPrintingBackgroundTaskParametersConverter;
        private readonly IBackgroundTaskManager backgroundTaskManager;

        /// <summary>
        /// Only the two print task fields are assigned, and the rest of the converted parameters
        /// are written back as they were read. The document argument is used only for the null
        /// check and the log message.
        /// </summary>
        private void UpdateTask(BackgroundTask task, IDocument document, Guid? taskId = null, DateTime? printTaskCreationDateTime = null)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            try
            {
                var taskParameters = technologicalDocumentsPrintingBackgroundTaskParametersConverter.ToBackgroundTaskParameters(task.Parameters);
                taskParameters.TaskId = taskId;
                taskParameters.PrintTaskCreationDateTime = printTaskCreationDateTime;
                task.SetParameters(technologicalDocumentsPrintingBackgroundTaskParametersConverter.ToDictionary(taskParameters));
                backgroundTaskManager.SaveOrUpdate(task);
            }
            catch (Exception e)
            {
                log.Error($"Error while trying to update task with handler '{taskHandlerType}'. [BackgroundTaskId: '{task.Id}', DocumentId: '{document.Id}']", e);
            }
        }
    }
}
