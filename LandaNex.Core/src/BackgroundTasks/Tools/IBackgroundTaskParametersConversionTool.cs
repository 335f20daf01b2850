/*
 * Helpers that pick a background task parameter by name from a sequence and convert its value to a
 * Guid or a DateTime.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Tools
{
    public interface IBackgroundTaskParametersConversionTool
    {
        /// <summary>
        /// GetFirstTaskParameter is annotated non-null while FindFirstTaskParameter may return
        /// null, so use Find when the parameter is optional.
        /// </summary>
        [NotNull]
        BackgroundTaskParameter GetFirstTaskParameter([NotNull] IEnumerable<BackgroundTaskParameter> taskParameters, [NotNull] string parameterName);

        [CanBeNull]
        BackgroundTaskParameter FindFirstTaskParameter([NotNull] IEnumerable<BackgroundTaskParameter> taskParameters, [NotNull] string parameterName);
        Guid ToGuid([NotNull] BackgroundTaskParameter taskParameter);
        DateTime ToDateTime([NotNull] BackgroundTaskParameter taskParameter);
    }
}
