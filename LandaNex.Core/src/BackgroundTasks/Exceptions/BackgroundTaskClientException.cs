/*
 * Marks a task failure as a client error; the executor retries these a fixed number of times, then
 * removes the task.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Exceptions
{
    public class BackgroundTaskClientException : ApplicationException
    {
        public BackgroundTaskClientException([NotNull] string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
