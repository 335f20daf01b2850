/*
 * Maps an OID string to a CryptoAPI algorithm id. A few OIDs are answered from fixed values
 * without a native call. Any other OID is looked up with CryptFindOIDInfo, first in the requested
 * group and then across all groups.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace TelnoVik.GARLENOR.Cryptography
{
    public static class Utils
    {
        [SecuritySafeCritical]
        public static int GetAlgIdFromOid(string oid, CommonApi.OidGroup oidGroup)
        {
            // These five OIDs return fixed ids, and the lookup below runs only for other OIDs. An
            // OID that no lookup finds yields the AlgId of an empty struct, which is 0.
            if (string.Equals(oid, "2.16.840.1.101.3.4.2.1", StringComparison.Ordinal)) return 32780;
            if (string.Equals(oid, "2.16.840.1.101.3.4.2.2", StringComparison.Ordinal)) return 32781;
            if (string.Equals(oid, "2.16.840.1.101.3.4.2.3", StringComparison.Ordinal)) return 32782;
            if (string.Equals(oid, "1.2.643.2.2.9", StringComparison.Ordinal)) return 32798;
            if (string.Equals(oid, "1.2.840.113549.1.1.5", StringComparison.Ordinal)) return 32772;
            return FindOidInfo(CommonApi.OidKeyType.Oid, oid, oidGroup).AlgId;
        }

        [SecurityCritical]
        private static CommonApi.CRYPT_OID_INFO FindOidInfo(
            CommonApi.OidKeyType keyType, string key, CommonApi.OidGroup group)
        {
            IntPtr oidPointer = IntPtr.Zero;
            try
            {
                // OIDs go to the native lookup as ANSI strings and other key types as Unicode. The
                // buffer is freed in finally on every path.
                oidPointer = keyType == CommonApi.OidKeyType.Oid
                                 ? Marshal.StringToCoTaskMemAnsi(key)
                                 : Marshal.StringToCoTaskMemUni(key);

                // The returned pointer is not freed here; its struct is copied into managed
                // memory.
                IntPtr pOidInfo = CommonApi.CryptFindOIDInfo(keyType, oidPointer, group);
                if (pOidInfo != IntPtr.Zero)
                    return
                        (CommonApi.CRYPT_OID_INFO)Marshal.PtrToStructure(pOidInfo, typeof(CommonApi.CRYPT_OID_INFO));
                // If the requested group has no match, the lookup is retried across all groups
                // before an empty struct is returned.
                if (group != CommonApi.OidGroup.AllGroups)
                {
                    IntPtr pOidInfoEx = CommonApi.CryptFindOIDInfo(keyType, oidPointer, CommonApi.OidGroup.AllGroups);
                    if (pOidInfoEx != IntPtr.Zero)
                        return
                            (CommonApi.CRYPT_OID_INFO)
                            Marshal.PtrToStructure(pOidInfoEx, typeof(CommonApi.CRYPT_OID_INFO));
                }
                return new CommonApi.CRYPT_OID_INFO();
            }
            finally
            {
                if (oidPointer != IntPtr.Zero)
                    Marshal.FreeCoTaskMem(oidPointer);
            }
        }
    }
}
