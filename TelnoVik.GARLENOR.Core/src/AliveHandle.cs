/*
 * Wraps a native handle together with the object that owns it, and the creation stack trace.
 * Disposing the wrapper keeps the owner reachable up to that point. The finalizer fails a debug
 * assertion, showing that trace, for any instance that was never disposed.
 */
using System;
using System.Diagnostics;

namespace TelnoVik.GARLENOR.Core
{
    public class AliveHandle : IDisposable
    {
        public AliveHandle([NotNull] IntPtr handle, [NotNull] object handleOwner)
        {
            this.handle = handle;
            this.handleOwner = handleOwner;
            stackTrace = Environment.StackTrace;
        }

        public void Dispose()
        {
            // KeepAlive makes the owner reachable until Dispose runs, so it cannot be collected
            // while the handle is in use.
            GC.KeepAlive(handleOwner);
            disposed = true;
        }

        public static explicit operator IntPtr([NotNull] AliveHandle aliveHandle)
        {
            return aliveHandle.handle;
        }

        private readonly IntPtr handle;
        private readonly object handleOwner;
        private bool disposed;
        private readonly string stackTrace = string.Empty;

        ~AliveHandle()
        {
            if(!disposed)
            {
                string errorMessage = string.Format("У AliveHandle не был вызван Dispose\n\nСтек:\n\n{0}", stackTrace);
                Debug.Fail(errorMessage);
            }
        }
    }
}
