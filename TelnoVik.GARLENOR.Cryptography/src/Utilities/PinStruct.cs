/*
 * Copies a struct into newly allocated unmanaged memory and exposes its address. Dispose frees the
 * block, so the address must not be used afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.Cryptography.Utilities
{
    public class PinStruct<T> : IDisposable where T : struct
    {
        public PinStruct(T pinningStruct)
        {
            ptr = Marshal.AllocHGlobal(Marshal.SizeOf(pinningStruct));
            // false is passed because the block is fresh and holds no old structure to release.
            Marshal.StructureToPtr(pinningStruct, ptr, false);
        }

        public void Dispose()
        {
            Marshal.FreeHGlobal(ptr);
        }

        public IntPtr GetAddress()
        {
            return ptr;
        }

        private readonly IntPtr ptr;
    }
}
