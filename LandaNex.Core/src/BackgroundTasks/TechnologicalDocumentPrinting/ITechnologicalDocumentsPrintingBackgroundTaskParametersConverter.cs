/*
 * Converts technological documents printing parameters from stored BackgroundTaskParameter items
 * into a typed object, and from that object into a string dictionary.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public interface ITechnologicalDocumentsPrintingBackgroundTaskParametersConverter
    {
        /// <summary>
        /// Takes any IEnumerable of parameters and yields the same parameters type that
        /// ITechnologicalDocumentPrintTaskInfoFactory.Create consumes.
        /// </summary>
        [NotNull]
        TechnologicalDocumentsPrintingBackgroundTaskParameters ToBackgroundTaskParameters([NotNull] IEnumerable<BackgroundTaskParameter> backgroundTaskParameters);
        
        [NotNull]
        IDictionary<string, string> ToDictionary([NotNull] TechnologicalDocumentsPrintingBackgroundTaskParameters technologicalDocumentsPrintingBackgroundTaskParameters);
    }
}
