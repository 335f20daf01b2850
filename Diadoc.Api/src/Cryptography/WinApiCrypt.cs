/*
 * Each public method opens the current user's "MY" system store, works with certificate contexts
 * and unmanaged buffers through crypt32, and releases the handles and buffers it obtained in a
 * finally block. Sign looks up the store's own context for the given DER certificate, so that the
 * private key linked to that stored certificate is used. It then picks the hash from the key's
 * algorithm and calls CryptSignMessage twice: first for the size, then for the bytes. Decrypt
 * passes the store to CryptDecryptMessage in the same two-call way, and FindCertificate looks a
 * certificate up by its SHA-1 thumbprint and copies out its encoding. No state is kept between
 * calls.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Diadoc.Api.Cryptography
{
    /// <summary>
    /// Signs and decrypts with the keys of the current user's certificate store ("MY") through CryptoAPI
    /// (crypt32): detached CMS signatures, hashed with the algorithm that goes with the certificate's key.
    /// </summary>
    public class WinApiCrypt
    {
        /// <summary>
        /// A detached CMS signature of content, made with the private key of the store's certificate that equals
        /// certificateRawData (DER); the certificate is put into the signature.
        /// </summary>
        public byte[] Sign(byte[] content, byte[] certificateRawData)
        {
            if(content == null)
                throw new ArgumentNullException(nameof(content));
            if(certificateRawData == null)
                throw new ArgumentNullException(nameof(certificateRawData));
            // The store is opened before the try, so the finally block closes a handle that is
            // known to be valid.
            var store = OpenMyStore();
            // The handles start as zero so that the finally block frees only what was actually
            // obtained before a failure.
            var given = IntPtr.Zero;
            var certificate = IntPtr.Zero;
            var hashOid = IntPtr.Zero;
            var certificates = IntPtr.Zero;
            // The content is pinned so that its address, passed to crypt32 in the data array,
            // stays valid through both signing calls; it is released first in the finally block.
            var pinnedContent = GCHandle.Alloc(content, GCHandleType.Pinned);
            try
            {
                // A context built from the raw bytes carries no key of its own; it serves only as
                // the search value for the lookup below.
                given = CertCreateCertificateContext(encoding, certificateRawData, (uint)certificateRawData.Length);
                if(given == IntPtr.Zero)
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                // With the find-existing type, crypt32 returns the store's context for the same
                // certificate; that context is the one linked to the private key, and it is held
                // until the finally block.
                certificate = CertFindCertificateInStore(store, encoding, 0, certFindExisting, given, IntPtr.Zero);
                if(certificate == IntPtr.Zero)
                    throw new InvalidOperationException("Сертификат не найден в хранилище личных сертификатов");
                // The hash OID is copied to unmanaged ANSI memory because pszObjId is a native
                // char pointer, and it must outlive both CryptSignMessage calls.
                hashOid = Marshal.StringToHGlobalAnsi(GetHashOid(certificate));
                // A one-element array of certificate pointers for rgpMsgCert, which puts the
                // signer's certificate into the signature (cMsgCert = 1).
                certificates = Marshal.AllocHGlobal(IntPtr.Size);
                Marshal.WriteIntPtr(certificates, certificate);
                // cbSize tells crypt32 the structure's length; the fields left at zero mean no
                // CRLs, no authenticated or unauthenticated attributes and no flags.
                var para = new CRYPT_SIGN_MESSAGE_PARA
                    {
                        cbSize = (uint)Marshal.SizeOf(typeof(CRYPT_SIGN_MESSAGE_PARA)),
                        dwMsgEncodingType = encoding,
                        pSigningCert = certificate,
                        HashAlgorithm = new CRYPT_ALGORITHM_IDENTIFIER {pszObjId = hashOid},
                        cMsgCert = 1,
                        rgpMsgCert = certificates
                    };
                var data = new[] {pinnedContent.AddrOfPinnedObject()};
                var sizes = new[] {(uint)content.Length};
                uint size = 0;
                // A first call with a null buffer only reports the needed size; detached = true
                // keeps the content itself out of the signature blob.
                if(!CryptSignMessage(ref para, true, 1, data, sizes, null, ref size))
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                var signature = new byte[size];
                // The second call fills the buffer and writes back the number of bytes it actually
                // used, which can be smaller than the size first reported.
                if(!CryptSignMessage(ref para, true, 1, data, sizes, signature, ref size))
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                // Trim cuts the buffer down to the size the second call reported.
                return Trim(signature, size);
            }
            finally
            {
                // Resources are released roughly in reverse order of acquisition, and the store is
                // closed last, after both certificate contexts are freed.
                pinnedContent.Free();
                if(certificates != IntPtr.Zero)
                    Marshal.FreeHGlobal(certificates);
                if(hashOid != IntPtr.Zero)
                    Marshal.FreeHGlobal(hashOid);
                // The found context and the created context are separate references, so each is
                // freed on its own.
                if(certificate != IntPtr.Zero)
                    CertFreeCertificateContext(certificate);
                if(given != IntPtr.Zero)
                    CertFreeCertificateContext(given);
                CertCloseStore(store, 0);
            }
        }

        /// <summary>
        /// The content of CMS enveloped data, decrypted with the key of a certificate of the store it is meant for.
        /// </summary>
        public byte[] Decrypt(byte[] envelopedData)
        {
            if(envelopedData == null)
                throw new ArgumentNullException(nameof(envelopedData));
            var store = OpenMyStore();
            // A one-element array of store handles for rghCertStore; CryptDecryptMessage searches
            // these stores for a certificate that matches a recipient of the envelope and uses its
            // private key.
            var stores = Marshal.AllocHGlobal(IntPtr.Size);
            try
            {
                Marshal.WriteIntPtr(stores, store);
                var para = new CRYPT_DECRYPT_MESSAGE_PARA
                    {
                        cbSize = (uint)Marshal.SizeOf(typeof(CRYPT_DECRYPT_MESSAGE_PARA)),
                        dwMsgAndCertEncodingType = encoding,
                        cCertStore = 1,
                        rghCertStore = stores
                    };
                uint size = 0;
                // The size query works as in Sign; IntPtr.Zero for the exchange certificate means
                // the recipient's certificate is not returned.
                if(!CryptDecryptMessage(ref para, envelopedData, (uint)envelopedData.Length, null, ref size, IntPtr.Zero))
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                var content = new byte[size];
                if(!CryptDecryptMessage(ref para, envelopedData, (uint)envelopedData.Length, content, ref size, IntPtr.Zero))
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                // Only the first size bytes written by the second call form the content.
                return Trim(content, size);
            }
            finally
            {
                Marshal.FreeHGlobal(stores);
                CertCloseStore(store, 0);
            }
        }

        /// <summary>
        /// The certificate (DER) of the store with the SHA-1 thumbprint given in hex.
        /// </summary>
        public byte[] FindCertificate(string thumbprint)
        {
            if(thumbprint == null)
                throw new ArgumentNullException(nameof(thumbprint));
            // Example: "AB 01" becomes "AB01", which becomes the bytes 0xAB, 0x01.
            var hash = ParseHex(thumbprint);
            var store = OpenMyStore();
            var pinnedHash = GCHandle.Alloc(hash, GCHandleType.Pinned);
            // The find parameter is a pointer, so the CRYPT_BLOB that describes the hash is built
            // in unmanaged memory.
            var blob = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(CRYPT_BLOB)));
            try
            {
                // fDeleteOld is false because the block was freshly allocated and holds nothing to
                // release; pbData points at the pinned hash array.
                Marshal.StructureToPtr(new CRYPT_BLOB {cbData = (uint)hash.Length, pbData = pinnedHash.AddrOfPinnedObject()}, blob, false);
                // The SHA-1 find type compares the blob with each certificate's SHA-1 hash and
                // returns the first match.
                var certificate = CertFindCertificateInStore(store, encoding, 0, certFindSha1Hash, blob, IntPtr.Zero);
                if(certificate == IntPtr.Zero)
                    throw new InvalidOperationException("Не найден сертификат с отпечатком " + thumbprint);
                try
                {
                    // The encoded bytes are copied out before the context is freed, because
                    // pbCertEncoded points into memory owned by that context.
                    var context = (CERT_CONTEXT)Marshal.PtrToStructure(certificate, typeof(CERT_CONTEXT));
                    var raw = new byte[context.cbCertEncoded];
                    Marshal.Copy(context.pbCertEncoded, raw, 0, raw.Length);
                    return raw;
                }
                finally
                {
                    CertFreeCertificateContext(certificate);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(blob);
                // The hash stays pinned until the blob that points at it has been freed.
                pinnedHash.Free();
                CertCloseStore(store, 0);
            }
        }

        /// <summary>
        /// GOST R 34.10 keys are hashed with the GOST R 34.11 hash of their generation, any other key with SHA-256.
        /// </summary>
        private static string GetHashOid(IntPtr certificate)
        {
            // Only the head of CERT_INFO is declared, which is enough to reach the subject public
            // key's algorithm OID.
            var context = (CERT_CONTEXT)Marshal.PtrToStructure(certificate, typeof(CERT_CONTEXT));
            var info = (CERT_INFO)Marshal.PtrToStructure(context.pCertInfo, typeof(CERT_INFO));
            // Each of the three listed key OIDs maps to the hash OID of its own generation; any
            // other key, or a null OID, falls through to the default.
            switch(Marshal.PtrToStringAnsi(info.SubjectPublicKeyInfo.Algorithm.pszObjId))
            {
            case "1.2.643.7.1.1.1.1":
                return "1.2.643.7.1.1.2.2";
            case "1.2.643.7.1.1.1.2":
                return "1.2.643.7.1.1.2.3";
            case "1.2.643.2.2.19":
                return "1.2.643.2.2.9";
            default:
                // SHA-256.
                return "2.16.840.1.101.3.4.2.1";
            }
        }

        /// <summary>
        /// CertOpenStore gets the system-store provider and the "MY" name as a Unicode string,
        /// matching the W provider; the caller must close the returned handle with CertCloseStore.
        /// </summary>
        private static IntPtr OpenMyStore()
        {
            var store = CertOpenStore(new IntPtr(certStoreProvSystemW), 0, IntPtr.Zero, certSystemStoreCurrentUser, "MY");
            if(store == IntPtr.Zero)
                throw new Win32Exception(Marshal.GetLastWin32Error());
            return store;
        }

        private static byte[] ParseHex(string hex)
        {
            // Spaces are removed so that thumbprints copied with separators still parse; with an
            // odd length, the last digit is dropped by the integer division.
            hex = hex.Replace(" ", string.Empty);
            var bytes = new byte[hex.Length / 2];
            for(var i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            return bytes;
        }

        /// <summary>
        /// Example: with an 8-byte buffer and a size of 5, the first 5 bytes are copied to a new
        /// array; when the size equals the buffer's length, the buffer itself is returned.
        /// </summary>
        private static byte[] Trim(byte[] buffer, uint size)
        {
            if(size == buffer.Length)
                return buffer;
            var result = new byte[size];
            Array.Copy(buffer, result, size);
            return result;
        }

        [DllImport("crypt32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr CertOpenStore(IntPtr storeProvider, uint encodingType, IntPtr cryptProv, uint flags, string para);

        [DllImport("crypt32.dll", SetLastError = true)]
        private static extern bool CertCloseStore(IntPtr store, uint flags);

        [DllImport("crypt32.dll", SetLastError = true)]
        private static extern IntPtr CertCreateCertificateContext(uint encodingType, byte[] encoded, uint encodedLength);

        [DllImport("crypt32.dll", SetLastError = true)]
        private static extern IntPtr CertFindCertificateInStore(IntPtr store, uint encodingType, uint findFlags, uint findType, IntPtr findPara, IntPtr previous);

        [DllImport("crypt32.dll", SetLastError = true)]
        private static extern bool CertFreeCertificateContext(IntPtr certificate);

        /// <summary>
        /// signedBlob may be null to ask only for the size, which is written back through
        /// signedBlobSize.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError = true)]
        private static extern bool CryptSignMessage(ref CRYPT_SIGN_MESSAGE_PARA para, bool detached, uint count, IntPtr[] data, uint[] sizes, byte[] signedBlob, ref uint signedBlobSize);

        [DllImport("crypt32.dll", SetLastError = true)]
        private static extern bool CryptDecryptMessage(ref CRYPT_DECRYPT_MESSAGE_PARA para, byte[] encrypted, uint encryptedSize, byte[] decrypted, ref uint decryptedSize, IntPtr exchangeCertificate);

        private const uint encoding = 0x00010001; // X509_ASN_ENCODING | PKCS_7_ASN_ENCODING
        /// <summary>
        /// The system-store provider, taken as a number because CertOpenStore receives its provider
        /// as a pointer.
        /// </summary>
        private const int certStoreProvSystemW = 10;
        /// <summary>
        /// The current-user location in the location bits, starting at bit 16, of the open flags.
        /// </summary>
        private const uint certSystemStoreCurrentUser = 1 << 16;
        /// <summary>
        /// The SHA-1 comparison in the compare bits, starting at bit 16, of the find type.
        /// </summary>
        private const uint certFindSha1Hash = 1 << 16;
        /// <summary>
        /// The existing-certificate comparison, shifted into the same compare bits.
        /// </summary>
        private const uint certFindExisting = 13 << 16;

        [StructLayout(LayoutKind.Sequential)]
        private struct CRYPT_BLOB
        {
            public uint cbData;
            public IntPtr pbData;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct CRYPT_BIT_BLOB
        {
            public uint cbData;
            public IntPtr pbData;
            public uint cUnusedBits;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct CRYPT_ALGORITHM_IDENTIFIER
        {
            public IntPtr pszObjId;
            public CRYPT_BLOB Parameters;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct CERT_PUBLIC_KEY_INFO
        {
            public CRYPT_ALGORITHM_IDENTIFIER Algorithm;
            public CRYPT_BIT_BLOB PublicKey;
        }

        /// <summary>
        /// The head of CERT_INFO, up to the public key.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct CERT_INFO
        {
            public uint dwVersion;
            public CRYPT_BLOB SerialNumber;
            public CRYPT_ALGORITHM_IDENTIFIER SignatureAlgorithm;
            public CRYPT_BLOB Issuer;
            /// <summary>
            /// The two FILETIME values are read as 8-byte fields so that the offsets of Subject and
            /// SubjectPublicKeyInfo line up with the native structure.
            /// </summary>
            public long NotBefore;
            public long NotAfter;
            public CRYPT_BLOB Subject;
            public CERT_PUBLIC_KEY_INFO SubjectPublicKeyInfo;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct CERT_CONTEXT
        {
            public uint dwCertEncodingType;
            /// <summary>
            /// Points into memory owned by the context; it is valid only until
            /// CertFreeCertificateContext.
            /// </summary>
            public IntPtr pbCertEncoded;
            public uint cbCertEncoded;
            public IntPtr pCertInfo;
            public IntPtr hCertStore;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct CRYPT_SIGN_MESSAGE_PARA
        {
            /// <summary>
            /// Fields through dwInnerContentType are declared; their order must match the native
            /// structure, because the whole struct is passed by reference.
            /// </summary>
            public uint cbSize;
            public uint dwMsgEncodingType;
            public IntPtr pSigningCert;
            public CRYPT_ALGORITHM_IDENTIFIER HashAlgorithm;
            public IntPtr pvHashAuxInfo;
            public uint cMsgCert;
            public IntPtr rgpMsgCert;
            public uint cMsgCrl;
            public IntPtr rgpMsgCrl;
            public uint cAuthAttr;
            public IntPtr rgAuthAttr;
            public uint cUnauthAttr;
            public IntPtr rgUnauthAttr;
            public uint dwFlags;
            public uint dwInnerContentType;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct CRYPT_DECRYPT_MESSAGE_PARA
        {
            public uint cbSize;
            public uint dwMsgAndCertEncodingType;
            public uint cCertStore;
            public IntPtr rghCertStore;
            public uint dwFlags;
        }
    }
}
