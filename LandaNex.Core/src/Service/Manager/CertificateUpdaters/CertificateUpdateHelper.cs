/*
 * On Init, builds a map from the identifier that CertificateHelper.FindInnKppInnFl extracts from
 * each certificate to the valid certificate in the store with the latest ValidFrom. After that, it
 * answers for a given certificate whether a fresher valid one exists and which one it is. Init
 * must be called before CanBeUpdated or GetActualCertificate, which throw FieldIsNullException
 * otherwise, and each Init call rebuilds the map from scratch. Extracted identifiers are cached by
 * serial number across Init calls, while empty results and exceptions yield null and are never
 * cached.
 */
using System;
using System.Collections.Generic;
using log4net;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers;
using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.CertificateUpdaters
{
    public class CertificateUpdateHelper : ICertificateUpdateHelper
    {
        [ContainerConstructor]
        public CertificateUpdateHelper([NotNull] ICertificatesStore certificatesStore, [NotNull] ICertificateFilter certificateValidFilter)
        {
            this.certificatesStore = certificatesStore ?? throw new ArgumentNullException(nameof(certificatesStore));
            this.certificateValidFilter = certificateValidFilter ?? throw new ArgumentNullException(nameof(certificateValidFilter));
        }

        public void Init()
        {
            latestValidCertificates = new Dictionary<string, Certificate>();
            var validCertificates = certificatesStore.Find(certificateValidFilter);
            foreach (var certificate in validCertificates)
            {
                // Certificates whose identifier cannot be read are left out of the map.
                var certificateId = GetInnKppInnFlSafely(certificate);
                if (certificateId == null)
                    continue;

                if (!latestValidCertificates.ContainsKey(certificateId))
                {
                    latestValidCertificates.Add(certificateId, certificate);
                }
                else if (latestValidCertificates[certificateId].ValidFrom < certificate.ValidFrom)
                {
                    latestValidCertificates[certificateId] = certificate;
                }
            }
        }

        public bool CanBeUpdated(Certificate certificate)
        {
            if (certificate == null)
                return false;

            var certInnKpp = GetInnKppInnFlSafely(certificate);
            if (certInnKpp == null)
                return false;

            // Reached only with a readable identifier, so a null or unreadable certificate returns
            // false even before Init.
            if (latestValidCertificates == null)
                throw new FieldIsNullException(nameof(latestValidCertificates));

            latestValidCertificates.TryGetValue(certInnKpp, out var randomValidCert);
            if (randomValidCert == null)
                return false;
            // This is true when the given certificate fails the valid filter, or starts earlier
            // than the stored one. With a stored ValidFrom of day 10, a valid certificate from day
            // 5 gives true, and one from day 10, including the stored certificate itself, gives
            // false.
            return !CertificateIsValidAndMoreFreshThan(certificate, randomValidCert);
        }

        public Certificate GetActualCertificate(Certificate certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));

            var certificateInnKpp = GetInnKppInnFlSafely(certificate);

            if (latestValidCertificates == null)
                throw new FieldIsNullException(nameof(latestValidCertificates));

            // With no identifier or no map entry, the input certificate is returned unchanged, so
            // callers always get a non-null result.
            if (certificateInnKpp != null && latestValidCertificates.ContainsKey(certificateInnKpp))
                return latestValidCertificates[certificateInnKpp];

            return certificate;
        }

        private bool CertificateIsValidAndMoreFreshThan(Certificate certificate1, Certificate certificate2)
        {
            // A certificate rejected by the filter is never treated as fresher, whatever its
            // ValidFrom.
            return certificateValidFilter.Accept(certificate1)
                   && certificate1.ValidFrom >= certificate2.ValidFrom;
        }

        private string GetInnKppInnFlSafely(Certificate certificate)
        {
            try
            {
                // The cache is keyed by SerialNumber alone, so certificates sharing a serial
                // number share one cached identifier.
                if (certificatesInnKppInnFlCache.TryGetValue(certificate.SerialNumber, out var result))
                {
                    return result;
                }
                result = new CertificateHelper().FindInnKppInnFl(certificate);
                if (!string.IsNullOrEmpty(result))
                {
                    certificatesInnKppInnFlCache.Add(certificate.SerialNumber, result);
                    return result;
                }
                
                /*Не будем заносить null-овые результаты в кэш, т.к. это может быть следствием временной проблемы*/
            }
            catch (Exception e)
            {
                log.Error("Unexpected exception while read certificate information", e);
                // Exceptions from reading the certificate are logged and turned into null, so
                // callers treat the certificate as having no identifier instead of failing.
                return null;
            }
            return null;
        }

        /// <summary>
        /// This stays null until Init runs; afterwards it maps each identifier to the latest valid
        /// certificate.
        /// </summary>
        private Dictionary<string, Certificate> latestValidCertificates;
        private readonly Dictionary<string, string> certificatesInnKppInnFlCache = new Dictionary<string, string>();
        private readonly ILog log = LogManager.GetLogger("");
        private readonly ICertificatesStore certificatesStore;
        private readonly ICertificateFilter certificateValidFilter;
    }
}
