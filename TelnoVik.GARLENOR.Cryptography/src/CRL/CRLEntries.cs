/*
 * Copies the revoked-certificate list out of a native CRL_INFO into managed CRLEntry objects, each
 * holding a hex serial number and a revocation time, and looks up an entry by serial.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.Cryptography.CRL
{
    public class CRLEntries
    {
        public CRLEntries(CommonApi.CRL_INFO info)
        {
            Entries = GetCrlEntries(info);
        }

        // https://msdn.microsoft.com/en-us/library/ms843814.aspx
        public readonly List<CRLEntry> Entries;

        public CRLEntry FindCRLEntry(string certificateSN)
        {
            foreach(var entry in Entries)
            {
                // The match ignores case, so "ab01" finds an entry stored as "AB01"; null means
                // the serial is not listed in this CRL.
                if(entry.SerialNumber.Equals(certificateSN.ToUpperInvariant(), StringComparison.InvariantCultureIgnoreCase))
                {
                    return entry;
                }
            }
            return null;
        }

        private static List<CRLEntry> GetCrlEntries(CommonApi.CRL_INFO info)
        {
            var entries = new List<CRLEntry>();
            var ptr = info.crlEntries;
            for(var i = 0; i < info.crlEntryCount; i++)
            {
                var entry = (CommonApi.CRL_ENTRY)Marshal.PtrToStructure(ptr, typeof(CommonApi.CRL_ENTRY));
                // The entries lie next to each other in native memory, so the pointer steps
                // forward by the marshalled size of one CRL_ENTRY.
                ptr += Marshal.SizeOf(typeof(CommonApi.CRL_ENTRY));
                entries.Add(new CRLEntry(GetCertificateSerialNumber(entry.serialNumber), DateTime.FromFileTime(entry.revocationDate)));
            }
            return entries;
        }

        private static string GetCertificateSerialNumber(CommonApi.CRYPT_BLOB serialBlob)
        {
            var serial = serialBlob.ReadBytes();
            // The blob holds the serial least-significant byte first, and reversing it gives the
            // usual big-endian hex: bytes 01 0A become "0A01".
            Array.Reverse(serial);
            var result = new System.Text.StringBuilder();
            for(var i = 0; i < serial.Length; i++)
            {
                result.Append(serial[i].ToString("X2"));
            }
            return result.ToString();
        }
    }
}
