/*
 * Copies a struct into unmanaged memory through PinStruct; callers must dispose the result.
 */
using System.Runtime.Remoting;

namespace TelnoVik.GARLENOR.Cryptography.Utilities
{
    public static class ObjectPinner
    {
        public static PinStruct<T> PinStruct<T>(T pinningStruct) where T : struct
        {
            return new PinStruct<T>(pinningStruct);
        }
    }
}
