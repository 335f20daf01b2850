/*
 * Validates a PrintTaskDTO against the BackgroundTask and its printing data; all three arguments
 * are required, and it returns nothing.
 */
using Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public interface ITechnologicalDocumentPrintTaskValidator
    {
        void Validate([NotNull] BackgroundTask task, [NotNull] TechnologicalDocumentPrintingBackgroundTaskData taskData, [NotNull] PrintTaskDTO printTask);
    }
}
