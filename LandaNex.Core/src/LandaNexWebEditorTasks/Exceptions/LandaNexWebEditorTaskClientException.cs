/*
 * Marks a client-side failure in task handling. The executor catches it and postpones the task on
 * the client timeout list.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Exceptions
{
    public class LandaNexWebEditorTaskClientException : ApplicationException
    {
        public LandaNexWebEditorTaskClientException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
