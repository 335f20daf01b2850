/*
 * Reads the installed GOST provider's version once, when the object is built, through a CryptoAPI
 * context that needs no key container. Detect opens the context, asks for PP_VERSION into a
 * four-byte buffer and turns the two low bytes into major and minor. A refused call gives 0.0
 * without a log entry; an exception gives 0.0 and a logged warning.
 */
using System;
using System.Runtime.InteropServices;

using log4net;

using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    /// <summary>
    /// The version of the installed GOST crypto provider, as the provider itself reports it
    /// (PP_VERSION). With no such provider, Version is 0.0.
    /// </summary>
    public class CryptoProVersionDetector
    {
        public CryptoProVersionDetector()
        {
            Version = Detect();
        }

        public Version Version { get; private set; }

        private static Version Detect()
        {
            try
            {
                IntPtr provider;
                // The acquire sits outside the inner try, so the finally releases only a context
                // that was actually obtained.
                if (!CommonApi.CryptAcquireContext(out provider, null, null, gostProviderType, CommonApi.CRYPT_VERIFYCONTEXT))
                    return new Version();
                try
                {
                    var data = new byte[4];
                    var length = data.Length;
                    if (!CryptGetProvParam(provider, PP_VERSION, data, ref length, 0))
                        return new Version();
                    var value = BitConverter.ToInt32(data, 0);
                    // Example: a little-endian machine that fills the buffer with 04 05 00 00
                    // gives value 0x0504, so major 5 and minor 4; the upper two bytes are
                    // discarded.
                    return new Version((value >> 8) & 0xFF, value & 0xFF);
                }
                finally
                {
                    CommonApi.CryptReleaseContext(provider, 0);
                }
            }
            catch (Exception exception)
            {
                log.Warn("Не удалось определить версию криптопровайдера", exception);
                return new Version();
            }
        }

        [DllImport("Advapi32.dll", SetLastError = true)]
        private static extern bool CryptGetProvParam(IntPtr hProv, int dwParam, byte[] pbData, ref int pdwDataLen, int dwFlags);

        private const int PP_VERSION = 5;
        private const int gostProviderType = 75;
        private static readonly ILog log = LogManager.GetLogger(typeof(CryptoProVersionDetector));
    }
}
