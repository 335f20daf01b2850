/*
 * Owns a block of unmanaged memory of a fixed size, freed by Dispose or, failing that, by the
 * finalizer. Freeing swaps the handle to zero with Interlocked.CompareExchange, so only the first
 * of repeated or concurrent frees releases the block.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace TelnoVik.GARLENOR.Cryptography.Utilities
{
    public class SafePointer : IDisposable
    {
        public int Size { get; }

        public IntPtr Handle
        {
            get { return handle; }
        }

        public SafePointer(int size)
        {
            Size = size;
            handle = Marshal.AllocHGlobal(Size);
        }

        /// <summary>
        /// A zero handle, or any exception from the copy, ends in ObjectDisposedException.
        /// </summary>
        public byte[] UnsafeGetBytes()
        {
            try
            {
                var result = new byte[Size];
                Marshal.Copy(handle, result, 0, result.Length);
                if(handle != IntPtr.Zero) return result;
            }
            catch
            {
            }
            throw new ObjectDisposedException("SafePointer");
        }

        ~SafePointer()
        {
            CleanUnmanagedMemory();
        }

        public void Dispose()
        {
            CleanUnmanagedMemory();
            GC.SuppressFinalize(this);
        }

        private void CleanUnmanagedMemory()
        {
            // Returns the old handle and stores zero, so a later call sees zero and skips
            // FreeHGlobal.
            var currentHandle = Interlocked.CompareExchange(ref handle, IntPtr.Zero, handle);
            if(currentHandle != IntPtr.Zero)
                Marshal.FreeHGlobal(currentHandle);
        }

        private IntPtr handle;
    }
}
