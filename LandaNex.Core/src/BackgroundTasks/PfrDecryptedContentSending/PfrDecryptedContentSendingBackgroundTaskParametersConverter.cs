/*
 * Converts between a task's parameter list and PfrDecryptedContentSendingBackgroundTaskParameters,
 * using the single parameter name DocumentId. ToDictionary writes the id as a Guid string when a
 * task is created. ToParameters reads it back through the conversion tool when the task runs, so
 * both directions must use the same name constant.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending
{
    public class PfrDecryptedContentSendingBackgroundTaskParametersConverter : IPfrDecryptedContentSendingBackgroundTaskParametersConverter
    {
        public PfrDecryptedContentSendingBackgroundTaskParametersConverter([NotNull] IBackgroundTaskParametersConversionTool conversionTool)
        {
            this.conversionTool = conversionTool ?? throw new ArgumentNullException(nameof(conversionTool));
        }

        public PfrDecryptedContentSendingBackgroundTaskParameters ToParameters(IEnumerable<BackgroundTaskParameter> parameters)
        {
            if(parameters == null)
                throw new ArgumentNullException(nameof(parameters));
            return new PfrDecryptedContentSendingBackgroundTaskParameters
            {
                DocumentId = GetGuid(parameters, documentIdParameterName)
            };
        }

        public IDictionary<string, string> ToDictionary(PfrDecryptedContentSendingBackgroundTaskParameters parameters)
        {
            if(parameters == null)
                throw new ArgumentNullException(nameof(parameters));
            // Guid.ToString gives the default format of 32 hex digits in groups of 8-4-4-4-12,
            // which the reading side must parse back.
            return new Dictionary<string, string>
            {
                {documentIdParameterName, parameters.DocumentId.ToString()}
            };
        }

        private Guid GetGuid(IEnumerable<BackgroundTaskParameter> taskParameters, string parameterName)
        {
            // Finding the parameter by name and parsing it to a Guid are both delegated to the
            // conversion tool, so missing or malformed values are dealt with there.
            var parameter = conversionTool.GetFirstTaskParameter(taskParameters, parameterName);
            return conversionTool.ToGuid(parameter);
        }

        /// <summary>
        /// The one key shared by both directions of conversion.
        /// </summary>
        private const            string                               documentIdParameterName = "DocumentId";
        private readonly         IBackgroundTaskParametersConversionTool conversionTool;
    }
}
