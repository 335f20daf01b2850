/*
 * Marks a failure to get a task's data. The executor retries it on a bounded timeout list and then
 * removes the task.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Exceptions
{
    public class LandaNexWebEditorTaskDataGettingException : ApplicationException
    {
        public LandaNexWebEditorTaskDataGettingException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
