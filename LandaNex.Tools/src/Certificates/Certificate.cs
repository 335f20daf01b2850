/*
 * Wraps an X509 certificate behind ICertificate and exposes its raw bytes, hash, thumbprint and
 * serial number. The three constructors accept raw certificate bytes, a Cryptography.Certificate
 * that is re-parsed from its serialized bytes, or an existing X509Certificate that is used as is.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates
{
    [Obsolete("Use TelnoVik.GARLENOR.LandaNex.Core.Data.Certificate")]
    public sealed class Certificate : ICertificate
    {
        private readonly X509Certificate certificate;

        public Certificate([NotNull] byte[] rawData)
        {
            if (rawData == null)
                throw new ArgumentNullException(nameof(rawData));
            certificate = new X509Certificate2(rawData);
        }

        public Certificate([NotNull] Cryptography.Certificate certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));
            // The other certificate type is converted by serializing it and parsing those bytes
            // into a new X509Certificate2.
            this.certificate = new X509Certificate2(certificate.Serialize());
        }

        public Certificate([NotNull]X509Certificate certificate)
        {
            // The caller's instance is kept by reference, not copied.
            this.certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
        }

        public byte[] RawData => certificate.GetRawCertData();
        public byte[] Hash => certificate.GetCertHash();
        /// <summary>
        /// The thumbprint is the hex string form of the same hash that Hash returns as bytes.
        /// </summary>
        public string Thumbprint => certificate.GetCertHashString();
        public string SerialNumber => certificate.GetSerialNumberString();
    }
}
