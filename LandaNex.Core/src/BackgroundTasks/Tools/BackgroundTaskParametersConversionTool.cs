/*
 * Looks up named parameters of a background task and converts their string values.
 * FindFirstTaskParameter returns the first parameter whose name matches exactly, and
 * GetFirstTaskParameter turns a miss into BackgroundTaskClientException. The converters raise the
 * same exception type on unparsable values, so a bad parameter makes the executor retry and
 * eventually drop the task.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Tools
{
    public class BackgroundTaskParametersConversionTool : IBackgroundTaskParametersConversionTool
    {
        public BackgroundTaskParameter GetFirstTaskParameter([NotNull] IEnumerable<BackgroundTaskParameter> taskParameters, [NotNull] string parameterName)
        {
            // The argument checks happen inside FindFirstTaskParameter, so null or blank input
            // throws argument exceptions rather than the client exception.
            var taskParameter = FindFirstTaskParameter(taskParameters, parameterName);
            if (taskParameter == null)
                throw new BackgroundTaskClientException($"Task parameter '{parameterName}' not found");
            return taskParameter;
        }

        public BackgroundTaskParameter FindFirstTaskParameter([NotNull] IEnumerable<BackgroundTaskParameter> taskParameters, [NotNull] string parameterName)
        {
            if (taskParameters == null)
                throw new ArgumentNullException(nameof(taskParameters));
            if (string.IsNullOrWhiteSpace(parameterName))
                throw new ArgumentNullOrWhitespaceException(nameof(parameterName));
            // Ordinal, case-sensitive comparison; with duplicate names the first in enumeration
            // order wins, and an empty sequence yields null.
            return taskParameters.FirstOrDefault(x => string.Equals(x.ParameterName, parameterName));
        }

        public Guid ToGuid([NotNull] BackgroundTaskParameter taskParameter)
        {
            if (taskParameter == null)
                throw new ArgumentNullException(nameof(taskParameter));

            // Guid.TryParse accepts the common textual forms, with or without hyphens and braces.
            if (Guid.TryParse(taskParameter.ParameterValue, out var result))
                return result;
            throw new BackgroundTaskClientException($"Could not convert '{taskParameter.ParameterName}' with value '{taskParameter.ParameterValue}' to guid");
        }

        public DateTime ToDateTime([NotNull] BackgroundTaskParameter taskParameter)
        {
            if (taskParameter == null)
                throw new ArgumentNullException(nameof(taskParameter));

            // DateTime.TryParse uses the current culture, so the same day-and-month string can
            // parse differently, or fail, on machines with different culture settings.
            if (DateTime.TryParse(taskParameter.ParameterValue, out var result))
                return result;
            throw new BackgroundTaskClientException($"Could not convert '{taskParameter.ParameterName}' with value '{taskParameter.ParameterValue}' to DateTime");
        }
    }
}
