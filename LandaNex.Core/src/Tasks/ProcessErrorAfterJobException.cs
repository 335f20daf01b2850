/*
 * An exception that carries a message and a callback taking an ISessionContainer, so error
 * handling can run later with a session; the callback is stored as given, including null.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class ProcessErrorAfterJobException : ApplicationException, IProcessErrorAfterJobException
    {
        public ProcessErrorAfterJobException(string message, Action<ISessionContainer> processErrorWithTransaction)
            : base(message)
        {
            ProcessErrorWithTransaction = processErrorWithTransaction;
        }

        public Action<ISessionContainer> ProcessErrorWithTransaction { get; private set; }
    }
}
