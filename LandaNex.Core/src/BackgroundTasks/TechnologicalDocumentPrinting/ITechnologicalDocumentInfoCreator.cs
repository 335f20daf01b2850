/*
 * Creates the API client's TechnologicalDocumentInfoDTO from technological document printing task
 * data; the input and the result are annotated non-null.
 */
using Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public interface ITechnologicalDocumentInfoCreator
    {
        [NotNull]
        TechnologicalDocumentInfoDTO CreateFor([NotNull] TechnologicalDocumentPrintingBackgroundTaskData taskData);
    }
}
