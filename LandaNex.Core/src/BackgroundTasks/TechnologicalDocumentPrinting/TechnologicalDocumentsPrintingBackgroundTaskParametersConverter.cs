/*
 * Converts printing task parameters between the stored list of named BackgroundTaskParameter
 * values and the typed parameters object, using the names PrintTaskId, DocumentId and
 * PrintTaskCreationDateTime. ToDictionary writes the optional values only when they are set.
 * ToBackgroundTaskParameters reads them back through the conversion tool, treating DocumentId as
 * required and the other two as optional.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public class TechnologicalDocumentsPrintingBackgroundTaskParametersConverter : ITechnologicalDocumentsPrintingBackgroundTaskParametersConverter
    {
        private const string taskIdParameterName = "PrintTaskId";
        private const string documentIdParameterName = "DocumentId";
        private const string printTaskCreationDateTimeName = "PrintTaskCreationDateTime";

        public TechnologicalDocumentsPrintingBackgroundTaskParametersConverter([NotNull] IBackgroundTaskParametersConversionTool backgroundTaskParametersConversionTool)
        {
            this.backgroundTaskParametersConversionTool = backgroundTaskParametersConversionTool ?? throw new ArgumentNullException(nameof(backgroundTaskParametersConversionTool));
        }

        public TechnologicalDocumentsPrintingBackgroundTaskParameters ToBackgroundTaskParameters(IEnumerable<BackgroundTaskParameter> backgroundTaskParameters)
        {
            if (backgroundTaskParameters == null) throw new ArgumentNullException(nameof(backgroundTaskParameters));
            // Materialized once because three separate lookups enumerate the parameters.
            var result = backgroundTaskParameters.ToArray();
            return new TechnologicalDocumentsPrintingBackgroundTaskParameters
                {
                    DocumentId = GetGuid(result, documentIdParameterName),
                    TaskId = FindGuid(result, taskIdParameterName),
                    PrintTaskCreationDateTime = FindDateTime(result, printTaskCreationDateTimeName),
                };
        }

        public IDictionary<string, string> ToDictionary(TechnologicalDocumentsPrintingBackgroundTaskParameters technologicalDocumentsPrintingBackgroundTaskParameters)
        {
            if (technologicalDocumentsPrintingBackgroundTaskParameters == null) throw new ArgumentNullException(nameof(technologicalDocumentsPrintingBackgroundTaskParameters));
            // DocumentId is always written, so every dictionary produced here contains that key.
            var result = new Dictionary<string, string>
                {
                    {documentIdParameterName, technologicalDocumentsPrintingBackgroundTaskParameters.DocumentId.ToString()}
                };
            if (technologicalDocumentsPrintingBackgroundTaskParameters.TaskId.HasValue)
            {
                // Guarded by HasValue, so this key is added only when a real Guid is present.
                result.Add(taskIdParameterName, technologicalDocumentsPrintingBackgroundTaskParameters.TaskId.ToString());
            }
            if (technologicalDocumentsPrintingBackgroundTaskParameters.PrintTaskCreationDateTime.HasValue)
            {
                // Written in a day-first format to whole seconds, so any milliseconds are not kept
                // in the stored text.
                result.Add(printTaskCreationDateTimeName, technologicalDocumentsPrintingBackgroundTaskParameters.PrintTaskCreationDateTime.Value.ToString("dd.MM.yyyy HH:mm:ss"));
            }
            return result;
        }

        /// <summary>
        /// Returns the Guid of a required named parameter, with no null check between the lookup
        /// and the conversion.
        /// </summary>
        private Guid GetGuid(IEnumerable<BackgroundTaskParameter> taskParameters, string parameterName)
        {
            var foundParameter = backgroundTaskParametersConversionTool.GetFirstTaskParameter(taskParameters, parameterName);
            return backgroundTaskParametersConversionTool.ToGuid(foundParameter);
        }

        /// <summary>
        /// Returns null when the name is absent, which lets the caller tell a missing TaskId from a
        /// present one.
        /// </summary>
        private Guid? FindGuid(IEnumerable<BackgroundTaskParameter> taskParameters, string parameterName)
        {
            var foundParameter = backgroundTaskParametersConversionTool.FindFirstTaskParameter(taskParameters, parameterName);
            if (foundParameter == null)
                return null;
            return backgroundTaskParametersConversionTool.ToGuid(foundParameter);
        }

        /// <summary>
        /// Follows the same pattern as FindGuid but converts the found parameter with ToDateTime.
        /// </summary>
        private DateTime? FindDateTime(IEnumerable<BackgroundTaskParameter> taskParameters, string parameterName)
        {
            var foundParameter = backgroundTaskParametersConversionTool.FindFirstTaskParameter(taskParameters, parameterName);
            if (foundParameter == null)
                return null;
            return backgroundTaskParametersConversionTool.ToDateTime(foundParameter);
        }

        private readonly IBackgroundTaskParametersConversionTool backgroundTaskParametersConversionTool;
    }
}
