using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography.PKCS
{
    /// <summary>
    /// Recipient of encrypted content: the serial number of its certificate, hex digits as in
    /// Certificate.SerialNumber.
    /// </summary>
    public class IssuerAndSerialNumber
    {
        public IssuerAndSerialNumber([NotNull] string serialNumber)
        {
            SerialNumber = serialNumber;
        }

        [NotNull]
        public string SerialNumber { get; private set; }
    }
}
