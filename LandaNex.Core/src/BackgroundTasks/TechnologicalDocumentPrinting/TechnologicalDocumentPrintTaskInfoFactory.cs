/*
 * Turns stored printing parameters into print task info, or returns null when no print task id was
 * recorded.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public class TechnologicalDocumentPrintTaskInfoFactory : ITechnologicalDocumentPrintTaskInfoFactory
    {
        public TechnologicalDocumentPrintTaskInfo Create(BackgroundTask task, TechnologicalDocumentsPrintingBackgroundTaskParameters parameters)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters));
            if (!parameters.TaskId.HasValue)
                return null;

            // A creation time stored in the parameters takes precedence; when it is absent, the
            // background task's own CreationDateTime is used instead.
            if (parameters.PrintTaskCreationDateTime.HasValue)
                return new TechnologicalDocumentPrintTaskInfo(parameters.TaskId.Value, parameters.PrintTaskCreationDateTime.Value);
            return new TechnologicalDocumentPrintTaskInfo(parameters.TaskId.Value, task.CreationDateTime);
        }
    }
}
