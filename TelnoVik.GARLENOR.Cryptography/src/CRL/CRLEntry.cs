/*
 * Immutable record of one revoked certificate: its serial number as hex text and the time it was
 * revoked.
 */
using System;

namespace TelnoVik.GARLENOR.Cryptography.CRL
{
    public class CRLEntry
    {
        public CRLEntry(string serialNumber, DateTime revocationDate)
        {
            SerialNumber = serialNumber;
            RevocationDate = revocationDate;
        }

        public string SerialNumber { get; private set; }
        public DateTime RevocationDate { get; private set; }
    }
}
