/*
 * Wrappers over GCHandle. The base class allocates a handle of any type and frees it on Dispose.
 * The subclass pins the object so its address stays fixed for native code until then; pinning
 * throws ArgumentException for objects with non-blittable content.
 */
using System;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.Cryptography.Utilities
{
    public class PinHandleWithoutAddress : IDisposable
    {
        protected GCHandle Handle;

        public PinHandleWithoutAddress(object pinningObject, GCHandleType handleType)
        {
            Handle = GCHandle.Alloc(pinningObject, handleType);
        }

        public void Dispose()
        {
            Handle.Free();
        }
    }

    public class PinHandle : PinHandleWithoutAddress
    {
        public PinHandle(object pinningObject)
            : base(pinningObject, GCHandleType.Pinned)
        {
        }

        public IntPtr GetAddress()
        {
            return Handle.AddrOfPinnedObject();
        }
    }
}
