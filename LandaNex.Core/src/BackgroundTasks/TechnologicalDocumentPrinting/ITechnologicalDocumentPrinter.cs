/*
 * Performs technological document printing for one required BackgroundTask and returns nothing.
 */
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public interface ITechnologicalDocumentPrinter
    {
        void PrintFor([NotNull] BackgroundTask task);
    }
}
