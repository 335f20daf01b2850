/*
 * A minimal view of a certificate: raw encoded bytes, hash, thumbprint and serial number, each
 * declared non-null.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates
{
    public interface ICertificate
    {
        [NotNull]
        byte[] RawData { get; }

        [NotNull]
        byte[] Hash { get; }

        [NotNull]
        string Thumbprint { get; }

        [NotNull]
        string SerialNumber { get; }
    }
}
