/*
 * Marks a service failure in task handling. The executor catches it and postpones the task on the
 * service timeout list.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Exceptions
{
    public class LandaNexWebEditorTaskServiceException : ApplicationException
    {
        public LandaNexWebEditorTaskServiceException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
