/*
 * Wraps several exceptions in one and exposes them through Exceptions; no message of its own is
 * set.
 */
#region

using System;

#endregion

namespace TelnoVik.GARLENOR.Core
{
    public class ExecutionException : Exception
    {
        public ExecutionException([NotNull] Exception[] exceptions)
        {
            this.exceptions = exceptions;
        }

        [NotNull]
        public Exception[] Exceptions
        {
            get { return exceptions; }
        }

        private readonly Exception[] exceptions;
    }
}
