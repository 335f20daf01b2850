/*
 * Supplies the PrintTaskDTO for a background task and its printing data; the result is annotated
 * non-null, so callers need no null check.
 */
using Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public interface ITechnologicalDocumentPrintingFacade
    {
        [NotNull]
        PrintTaskDTO GetOrCreatePrintTask([NotNull] BackgroundTask task, [NotNull] TechnologicalDocumentPrintingBackgroundTaskData taskData);
    }
}
