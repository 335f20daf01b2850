/*
 * Loads the printed form into the printing task data from a PrintTaskDTO returned by the API
 * client; it returns nothing.
 */
using Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public interface ITechnologicalDocumentPrintTaskLoader
    {
        void LoadPrintedForm([NotNull] TechnologicalDocumentPrintingBackgroundTaskData taskData, [NotNull] PrintTaskDTO printTask);
    }
}
