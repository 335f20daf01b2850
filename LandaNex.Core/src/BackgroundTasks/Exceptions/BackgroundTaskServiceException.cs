/*
 * Marks a task failure as a service error; the executor keeps retrying these, with delays capped
 * at one day.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Exceptions
{
    public class BackgroundTaskServiceException : ApplicationException
    {
        public BackgroundTaskServiceException([NotNull] string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
