/*
 * Reads the signer or recipient certificate-info structures out of an open cryptographic message,
 * and packs certificate CERT_INFO structures into unmanaged memory for native calls. CertInfo is
 * created only through its static factories. They query the message for a count, then fetch each
 * index into its own unmanaged buffer. The caller owns the returned DisposableList and must
 * dispose it to free every buffer. CertInfos copies all structures into one contiguous block and
 * exposes a pointer to each element.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using TelnoVik.GARLENOR.Cryptography.Utilities;

namespace TelnoVik.GARLENOR.Cryptography.CryptoApi
{
    #region Класс сертификата

    internal class CertInfo : IDisposable
    {
        public static DisposableList<CertInfo> GetAllRecipientInfoParam(IntPtr cryptMessagePtr)
        {
            // Both factories share GetAllCertInfoParam and differ only in the count and info
            // parameter codes passed to CryptMsgGetParam.
            return GetAllCertInfoParam(cryptMessagePtr, 17, 19);
        }

        public static DisposableList<CertInfo> GetAllSignerCertInfoParam(IntPtr cryptMessagePtr)
        {
            return GetAllCertInfoParam(cryptMessagePtr, 5, 7);
        }

        public IntPtr CertInfoPtr
        {
            get
            {
                return certInfoPtr;
            }
        }

        public CommonApi.PARTIAL_CERT_INFO GetPartialInfo()
        {
            // Reads the buffer as the shorter PARTIAL_CERT_INFO layout, so only the leading fields
            // of the full structure are mapped.
            return (CommonApi.PARTIAL_CERT_INFO)Marshal.PtrToStructure(certInfoPtr, typeof(CommonApi.PARTIAL_CERT_INFO));
        }

        #region Статические методы для создания сертификата

        private static DisposableList<CertInfo> GetAllCertInfoParam(IntPtr cryptMessagePtr, int countParam, int infoParam)
        {
            // The count parameter returns a single int, so a buffer of sizeof(int) is enough and
            // its size is passed by reference.
            int certInfoSize = Marshal.SizeOf(typeof(int)); // Размер параметра
            // Выделение памяти
            IntPtr certInfoSizePtr = Marshal.AllocHGlobal(certInfoSize);
            int count;
            try
            {
                if (!CommonApi.CryptMsgGetParam(cryptMessagePtr, countParam, 1, certInfoSizePtr, ref certInfoSize))
                    throw new CryptographicException("CryptMsgGetParam error #" + Marshal.GetLastWin32Error(),
                                                     new Win32Exception(Marshal.GetLastWin32Error()));
                count = Marshal.ReadInt32(certInfoSizePtr); // Значение параметра
            }
            finally
            {
                // The count buffer is freed even when CryptMsgGetParam fails, because the
                // exception passes through finally.
                Marshal.FreeHGlobal(certInfoSizePtr);
            }
            // Получение всех сертификатов
            var certInfos = new DisposableList<CertInfo>();
            // A count of zero yields an empty list rather than an error.
            for (int i = 0; i < count; i++)
                certInfos.Add(GetCertInfoParam(cryptMessagePtr, i, infoParam));
            return certInfos;
        }

        private static CertInfo GetCertInfoParam(IntPtr cryptMessagePtr, int index, int infoParam)
        {
            int certInfoSize = 0;
            // The first call passes a null buffer so that certInfoSize receives the required byte
            // count. The second call then fills a buffer of exactly that size.
            if (!CommonApi.CryptMsgGetParam(cryptMessagePtr, infoParam, index, IntPtr.Zero, ref certInfoSize))
                throw new Win32Exception();
            IntPtr certInfoPtr = Marshal.AllocHGlobal(certInfoSize);
            if (!CommonApi.CryptMsgGetParam(cryptMessagePtr, infoParam, index, certInfoPtr, ref certInfoSize))
                throw new CryptographicException("CryptMsgGetParam error #" + Marshal.GetLastWin32Error(),
                                                 new Win32Exception(Marshal.GetLastWin32Error()));
            return new CertInfo(certInfoPtr);
        }

        #endregion

        private CertInfo(IntPtr certInfoPtr)
        {
            this.certInfoPtr = certInfoPtr;
        }

        #region IDisposable Members

        public void Dispose()
        {
            // The pointer is not reset after freeing.
            if (!certInfoPtr.Equals(IntPtr.Zero))
                Marshal.FreeHGlobal(certInfoPtr);
        }

        #endregion

        private IntPtr certInfoPtr;
    }

    internal class CertInfos : IDisposable
    {
        public CertInfos(Certificate[] certificates)
        {
            CommonApi.CERT_INFO[] blobs = Array.ConvertAll(certificates,
                                                 (cert) => { return cert.GetCertificateInfo(); });
            addresses = new IntPtr[certificates.Length];
            // At least one certificate is required, since blobs[0] is read to size the block.
            certBlobsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(blobs[0]) * blobs.Length);
            // Копирование в неуправляемую память
            for (int i = 0; i < blobs.Length; i++)
            {
                // Element i starts at base + i × SizeOf(CERT_INFO). For example, with a size of
                // 100, element 2 sits at base + 200.
                IntPtr address = new IntPtr(certBlobsPtr.ToInt64() + Marshal.SizeOf(blobs[i]) * i);
                addresses[i] = address;
                // fDeleteOld is false because the freshly allocated block holds no prior structure
                // to release.
                Marshal.StructureToPtr(blobs[i], address, false);
            }
        }

        public int Length
        {
            get { return addresses.Length; }
        }

        public IntPtr[] Adresses
        {
            // These pointers point into the shared block and stay valid only until Dispose frees
            // it.
            get { return addresses; }
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (!certBlobsPtr.Equals(IntPtr.Zero))
            {
                Marshal.FreeHGlobal(certBlobsPtr);
            }
        }

        #endregion

        private readonly IntPtr certBlobsPtr;
        private readonly IntPtr[] addresses;
    }

    #endregion
}
