/*
 * Runs a set of callbacks so that one failure does not stop the rest, then reports all failures
 * together.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Core
{
    public class ActionsExecutor
    {
        /// <summary>
        /// Each action runs in array order even after earlier ones throw. The exceptions gathered
        /// are thrown together as one ExecutionException, and nothing is thrown when all actions
        /// succeed.
        /// </summary>
        public static void ExecuteSet([NotNull] string description, [NotNull] params ThreadStart[] actions)
        {
            List<Exception> exceptions = null;
            foreach(ThreadStart action in actions)
            {
                try
                    {
                    action();
                    }
                catch(Exception exception)
                {
                    if(exceptions == null)
                        exceptions = new List<Exception>();
                    exceptions.Add(exception);
                }
            }
            if(exceptions != null)
                throw new ExecutionException(exceptions.ToArray());
        }
    }
}
