/*
 * Obsolete extension that builds a certificate's thumbprint string by passing the certificate's
 * Hash to CertificateHelper.GetThumbprint.
 */
using System;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Extensions
{
    public static class CertificateExtensions
    {
        [System.Obsolete("jdoe. Use TelnoVik.GARLENOR.LandaNex.Tools.Certificates.ICertificate")]
        public static string GetThumbprint(this TelnoVik.GARLENOR.Cryptography.Certificate certificate)
        {
            return new CertificateHelper().GetThumbprint(certificate.Hash);
        }
    }
}
