/*
 * Wraps a CryptoAPI provider handle. The handle is either a verify-only context acquired by
 * provider name and type, or the private-key provider tied to a certificate. The public
 * constructor records each name@type key in a static table, so the first acquisition per key runs
 * under a shared lock and later ones run without it. The static factories call
 * CryptAcquireCertificatePrivateKey on the certificate's handle, and Dispose releases the handle
 * with CryptReleaseContext.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Threading;

using Copypasted.JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography.Utilities;

namespace TelnoVik.GARLENOR.Cryptography
{
    public class CryptoProvider : IDisposable
    {
        /// <summary>
        /// Keys of providers already acquired at least once, in the form name@type; provider "X" of
        /// type 1 gives "X@1".
        /// </summary>
        private static readonly Hashtable firstTime = new Hashtable();
        private static readonly object lockObject = new object();
        private IntPtr cryptoProvider;

        private CryptoProvider([NotNull] IntPtr cryptoProvider)
        {
            this.cryptoProvider = cryptoProvider;
        }

        public CryptoProvider([NotNull] string providerName, [NotNull] int providerType)
        {
            string key = String.Format("{0}@{1}", providerName, providerType);
            if (firstTime.ContainsKey(key))
            {
                AcquireContext(providerName, providerType);
            }
            else
            {
                // The key is recorded only after AcquireContext succeeds. If it throws, the key
                // stays unrecorded, so the next call for that key takes the lock again.
                Monitor.Enter(lockObject);
                try
                {
                    AcquireContext(providerName, providerType);
                    if (!firstTime.ContainsKey(key))
                        firstTime[key] = true;
                }
                finally
                {
                    Monitor.Exit(lockObject);
                }
            }
        }

        public IntPtr Handle { get { return cryptoProvider; } }

        public void Dispose()
        {
            CommonApi.CryptReleaseContext(cryptoProvider, 0);
        }

        private void AcquireContext(string providerName, int providerType)
        {
            // CRYPT_VERIFYCONTEXT opens a context without a key container, so no private keys are
            // reachable through this handle.
            if (!CommonApi.CryptAcquireContext(out cryptoProvider, null, providerName, providerType, CommonApi.CRYPT_VERIFYCONTEXT))
                throw new Win32Exception();
        }

        [NotNull]
        public static CryptoProvider InitializePrivateContainer(
            [NotNull] Certificate certificate, bool supressGui)
        {
            int keySpec;
            return InitializePrivateContainer(certificate, supressGui, out keySpec);
        }

        [NotNull]
        public static CryptoProvider InitializePrivateContainer(
            [NotNull] Certificate certificate, bool supressGui,
            out int keySpec)
        {
            // Throwing variant: a null result becomes a Win32Exception built from the last native
            // error.
            CryptoProvider safety = InitializePrivateContainerSafety(certificate, supressGui, out keySpec);
            if (safety == null)
                throw new Win32Exception();
            return safety;
        }

        [CanBeNull]
        public static CryptoProvider InitializePrivateContainerSafety(Certificate certificate, bool supressGui, out int keySpec)
        {
            // Returns null instead of throwing when acquisition fails; keySpec starts at 0 and is
            // filled by the native call.
            keySpec = 0;
            IntPtr provider = new IntPtr();
            bool callerFreeProviderFlag = true;
            // The certificate handle is needed only for the acquisition call and is disposed
            // before the provider wrapper is built.
            using (AliveHandle handle = certificate.GetHandle())
            {
                int flags = 0x4; // CRYPT_ACQUIRE_COMPARE_KEY_FLAG
                if (supressGui)
                    flags |= 0x40; // CRYPT_ACQUIRE_SILENT_FLAG
                if (!CommonApi.CryptAcquireCertificatePrivateKey(
                    (IntPtr)handle,
                    flags,
                    IntPtr.Zero,
                    ref provider,
                    ref keySpec,
                    ref callerFreeProviderFlag))
                    return null;
            }
            return new CryptoProvider(provider);
        }
    }
}
