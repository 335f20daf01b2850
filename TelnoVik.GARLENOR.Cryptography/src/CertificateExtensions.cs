/*
 * Copies an unmanaged array of certificate extensions into a list and extracts the authority key
 * identifier as an uppercase hex string. The constructor loads every extension up front, and
 * FindAuthorityKey then scans that list. For a matching extension, the value is decoded by calling
 * CryptDecodeObject twice, first for the size and then to fill a buffer. The key id is then read
 * from that buffer while it is pinned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace TelnoVik.GARLENOR.Cryptography
{
    internal class CertificateExtensions
    {
        private readonly List<CommonApi.CERT_EXTENSION> extensions;
        private const string szOID_AUTHORITY_KEY_IDENTIFIER = "2.5.29.1";
        private const string szOID_AUTHORITY_KEY_IDENTIFIER2 = "2.5.29.35";
        private const int EncodingType = 65537;

        public CertificateExtensions(int extensionsCount, IntPtr ptrToExtensions) { extensions = LoadFromCRL(extensionsCount, ptrToExtensions); }

        private static List<CommonApi.CERT_EXTENSION> LoadFromCRL(int extensionsCount, IntPtr ptrToExtensions)
        {
            var result = new List<CommonApi.CERT_EXTENSION>();
            // A zero or negative count skips the loop and yields an empty list.
            for (int i = 0; i < extensionsCount; i++)
            {
                var extension = (CommonApi.CERT_EXTENSION)Marshal.PtrToStructure(ptrToExtensions, typeof (CommonApi.CERT_EXTENSION));
                result.Add(extension);
                // The pointer advances by the marshaled struct size, so the native extensions must
                // sit back to back. The address is computed through ToInt64, so it does not
                // overflow on 64-bit processes.
                ptrToExtensions = new IntPtr(ptrToExtensions.ToInt64() + Marshal.SizeOf(typeof(CommonApi.CERT_EXTENSION)));
            }
            return result;
        }

        public string FindAuthorityKey()
        {
            // The first extension matching either authority key OID decides the result, and null
            // means neither OID is present.
            foreach (var extension in extensions)
            {
                if(extension.extensionId == szOID_AUTHORITY_KEY_IDENTIFIER)
                    return DecodeAuthorityKey(extension);
                if (extension.extensionId == szOID_AUTHORITY_KEY_IDENTIFIER2)
                    return DecodeAuthorityKey2(extension);
            }
            return null;
        }

        private string DecodeAuthorityKey2(CommonApi.CERT_EXTENSION extension)
        {
            var keyBytes = GetInfo<CommonApi.CERT_AUTHORITY_KEY_ID2_INFO>(extension, szOID_AUTHORITY_KEY_IDENTIFIER2, info => info.keyId.ReadBytes());
            return BytesToString(keyBytes);
        }

        private string DecodeAuthorityKey(CommonApi.CERT_EXTENSION extension)
        {
            var keyBytes = GetInfo<CommonApi.CERT_AUTHORITY_KEY_ID_INFO>(extension, szOID_AUTHORITY_KEY_IDENTIFIER, info => info.keyId.ReadBytes());
            return BytesToString(keyBytes);
        }

        private string BytesToString(byte[] keyBytes)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < keyBytes.Length; i++)
            {
                // "X2" writes two uppercase hex digits per byte, so bytes 0x0A, 0xFF give "0AFF";
                // an empty key gives an empty string.
                sb.Append(keyBytes[i].ToString("X2"));
            }
            return sb.ToString();
        }

        private byte[] GetObjectBytes(CommonApi.CERT_EXTENSION extension, string structType)
        {
            int info_size = 0;
            // The first call passes a null buffer, so that only the required size is written into
            // info_size. On failure, the parameterless Win32Exception carries the last Win32
            // error.
            bool result = CommonApi.CryptDecodeObject(
                EncodingType,
                structType, 
                extension.value.ReadBytes(), 
                extension.value.dataSize, 
                0, 
                null, ref info_size);
            if (!result)
                throw new Win32Exception();
            var info_blob = new byte[info_size];
            // The second call fills the buffer and may lower info_size to the bytes actually
            // written.
            if (!CommonApi.CryptDecodeObject(
                EncodingType,
                structType,
                extension.value.ReadBytes(), 
                extension.value.dataSize,
                0,
                info_blob, ref info_size))
                throw new Win32Exception();
            return info_blob;
        }

        private byte[] GetInfo<T>(CommonApi.CERT_EXTENSION extension, string structType, Func<T, byte[]> read) where T : struct
        {
            byte[] info_blob = GetObjectBytes(extension, structType);
            // The decoded structure holds pointers into info_blob itself, so the buffer stays
            // pinned while the struct is copied and read is run on it.
            var handle = GCHandle.Alloc(info_blob, GCHandleType.Pinned);
            try
            {
                IntPtr mem_ptr = handle.AddrOfPinnedObject();
                // read must copy out whatever it needs before returning, because the handle is
                // freed right after.
                return read((T)Marshal.PtrToStructure(mem_ptr, typeof(T)));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
