/*
 * Manages the printing background task for a document. CreateFor creates it, SetTaskId records a
 * print task Guid against a task and document pair, and RemoveTaskIdFor clears that id.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public interface ITechnologicalDocumentPrintingBackgroundTaskManager
    {
        void CreateFor([NotNull] IDocument document);
        void SetTaskId([NotNull] BackgroundTask task, [NotNull] IDocument document, Guid taskId);
        void RemoveTaskIdFor([NotNull] BackgroundTask task, [NotNull] IDocument document);
    }
}
