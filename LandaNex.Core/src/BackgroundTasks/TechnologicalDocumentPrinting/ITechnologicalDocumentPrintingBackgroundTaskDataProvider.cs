/*
 * Reads a stored BackgroundTask into typed technological document printing BackgroundTaskData; the
 * result is annotated never to be null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public interface ITechnologicalDocumentPrintingBackgroundTaskDataProvider
    {
        [NotNull]
        BackgroundTaskData<TechnologicalDocumentPrintingBackgroundTaskData> GetFor([NotNull] BackgroundTask task);
    }
}
