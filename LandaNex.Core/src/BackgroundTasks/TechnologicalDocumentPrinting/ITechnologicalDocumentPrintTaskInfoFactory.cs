/*
 * Builds a TechnologicalDocumentPrintTaskInfo from a task and its typed printing parameters; it
 * may return null, so callers must check.
 */
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public interface ITechnologicalDocumentPrintTaskInfoFactory
    {
        [CanBeNull]
        TechnologicalDocumentPrintTaskInfo Create([NotNull] BackgroundTask task, [NotNull] TechnologicalDocumentsPrintingBackgroundTaskParameters parameters);
    }
}
