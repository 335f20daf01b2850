/*
 * Pairs a raw native handle with the managed object that owns it, and hands the handle out through
 * an explicit cast to IntPtr. Disposing calls GC.KeepAlive on the owner, which keeps the owner
 * reachable up to that point.
 */
using System;
using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography.Utilities
{
    public class AliveHandle : IDisposable
    {
        public AliveHandle([NotNull] IntPtr handle, [NotNull] object handleOwner)
        {
            this.handle = handle;
            this.handleOwner = handleOwner;
        }

        public void Dispose()
        {
            // Dispose must run after the last native use of the handle; otherwise the owner may be
            // collected while that use is still in progress.
            GC.KeepAlive(handleOwner);
            disposed = true;
        }

        public static explicit operator IntPtr([NotNull] AliveHandle aliveHandle)
        {
            return aliveHandle.handle;
        }

        ~AliveHandle()
        {
            if(!disposed)
            {
                string stackTraceMessage = string.Format("У AliveHandle не был вызван Dispose\n\nСтек:\n\n{0}", stackTrace);
            }
        }

        private readonly IntPtr handle;
        private readonly object handleOwner;
        private bool disposed;
        private readonly string stackTrace = string.Empty;
    }
}
