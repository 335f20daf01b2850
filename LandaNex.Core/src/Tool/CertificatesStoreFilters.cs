/*
 * Predicates used by the certificate store's Find overloads: one matches Name exactly, one
 * requires both that name match and an equal SerialNumber, and one accepts certificates whose
 * validity window contains the current local time.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    internal class CertificateNameFilter : ICertificateFilter
    {
        public CertificateNameFilter([NotNull] string name)
        {
            this.name = name;
        }

        public bool Accept(Cryptography.Certificate certificate)
        {
            return certificate.Name == name;
        }

        [NotNull] private readonly string name;
    }

    internal class CertificateSerialNumberFilter : ICertificateFilter
    {
        public CertificateSerialNumberFilter([NotNull] string name, [NotNull] string serialNumber)
        {
            this.serialNumber = serialNumber;
            nameFilter = new CertificateNameFilter(name);
        }

        public bool Accept(Cryptography.Certificate certificate)
        {
            return nameFilter.Accept(certificate) && certificate.SerialNumber == serialNumber;
        }

        [NotNull] private readonly string serialNumber;
        [NotNull] private readonly CertificateNameFilter nameFilter;
    }

    public class CertificateValidFilter : ICertificateFilter
    {
        public bool Accept(Cryptography.Certificate certificate)
        {
            // Both bounds are inclusive, and DateTime.Now is read separately for each comparison,
            // so the two checks can see slightly different moments.
            return (DateTime.Now >= certificate.ValidFrom) && (certificate.ValidTo >= DateTime.Now);
        }
    }
}
