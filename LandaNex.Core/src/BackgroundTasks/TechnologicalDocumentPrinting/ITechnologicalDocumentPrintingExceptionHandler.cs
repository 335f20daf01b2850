/*
 * Handles an exception from technological document printing; null is not accepted.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public interface ITechnologicalDocumentPrintingExceptionHandler
    {
        void Handle([NotNull] Exception exception);
    }
}
