/*
 * Wraps a CryptoAPI CRL context handle and reads the issuer, validity dates, revoked entries and
 * authority key from it. Every property re-marshals CRL_CONTEXT and then CRL_INFO from unmanaged
 * memory, so the values are fresh copies that can be read only while the handle is alive; Dispose
 * frees the context.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography.CRL
{
    // https://msdn.microsoft.com/en-us/library/ms843814.aspx
    public class CRLData : IDisposable
    {
        /// <summary>
        /// Duplicating the context takes this object's own reference, so the caller's handle and
        /// this object are released independently.
        /// </summary>
        public CRLData([NotNull] IntPtr crl)
        {
            handle = CommonApi.CertDuplicateCRLContext(crl);
        }

        public CRLData([NotNull] byte[] data)
        {
            // Decodes the encoded CRL bytes into a new context; a zero handle means decoding
            // failed, and the parameterless Win32Exception reports the last Win32 error code.
            handle = CommonApi.CertCreateCRLContext(encodingType, data, data.Length);
            if(handle == IntPtr.Zero)
            {
                throw new Win32Exception();
            }
        }

        public void Dispose()
        {
            // The handle is cleared after freeing, so a second Dispose does nothing.
            if(handle != IntPtr.Zero)
            {
                CommonApi.CertFreeCRLContext(handle);
                handle = IntPtr.Zero;
            }
        }

        public string FindAuthorityKey()
        {
            var crlInfo = GetCrlInfo();
            var extensions = new CertificateExtensions(crlInfo.extensionsCount, crlInfo.extensions);
            return extensions.FindAuthorityKey();
        }

        public CRLEntries Entries
        {
            get { return new CRLEntries(GetCrlInfo()); }
        }

        [NotNull]
        public DateTime ValidFrom
        {
            // thisUpdate and nextUpdate are FILETIME values, and DateTime.FromFileTime turns them
            // into local time.
            get { return DateTime.FromFileTime(GetCrlInfo().thisUpdate); }
        }

        [NotNull]
        public DateTime ValidTo
        {
            get { return DateTime.FromFileTime(GetCrlInfo().nextUpdate); }
        }

        [NotNull]
        public string Issuer
        {
            get
            {
                var certBlob = GetCrlInfo().issuer;
                // Uses the two-call pattern: with a null buffer, the first call returns the size
                // the string needs in characters, including its terminator; the second call fills
                // a builder of that size.
                var strSize = CommonApi.CertNameToStr(encodingType, ref certBlob, x500NameString, null, 0);
                var strBuilder = new System.Text.StringBuilder(strSize);
                CommonApi.CertNameToStr(encodingType, ref certBlob, x500NameString, strBuilder, strSize);
                return strBuilder.ToString();
            }
        }

        [NotNull]
        private CommonApi.CRL_CONTEXT GetCrlContext()
        {
            return (CommonApi.CRL_CONTEXT)Marshal.PtrToStructure(handle, typeof(CommonApi.CRL_CONTEXT));
        }

        [NotNull]
        private CommonApi.CRL_INFO GetCrlInfo()
        {
            var ctx = GetCrlContext();
            // CRL_CONTEXT holds only a pointer to CRL_INFO, so reading the info takes two
            // marshalling steps.
            return (CommonApi.CRL_INFO)Marshal.PtrToStructure(ctx.crlInformation, typeof(CommonApi.CRL_INFO));
        }

        // X509_ASN_ENCODING | PKCS_7_ASN_ENCODING
        private const int encodingType = 0x00010001;
        // CERT_X500_NAME_STR
        private const int x500NameString = 3;

        private IntPtr handle = IntPtr.Zero;
    }
}
