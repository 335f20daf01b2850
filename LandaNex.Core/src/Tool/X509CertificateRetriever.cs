/*
 * Looks up certificates in the current user's personal store by thumbprint or serial number and
 * caches the results through a CachedDataRetriever. Both lookups share one cache keyed only by the
 * search values joined with commas, so a thumbprint and a serial number with the same text share
 * an entry. The existence check uses the thumbprint lookup and throws ApplicationException when it
 * finds nothing.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using TelnoVik.GARLENOR.Cryptography;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public class X509CertificateRetriever : IX509CertificateRetriever
    {
        public void CheckCertificateExistence([NotNull] Certificate certificate)
        {
            var x509Certificate2 = FindCertificateInStore(certificate.GetThumbprint());
            if (x509Certificate2 == null)
                throw new ApplicationException("Не найден сертификат '" + certificate.GetThumbprint() + "' в локальном хранилище");
        }

        [CanBeNull]
        public X509Certificate2 FindCertificateInStore(string thumbprint)
        {
            return FindCertificateInStoreCached(
                X509FindType.FindByThumbprint,
                thumbprint);
        }

        [CanBeNull]
        public X509Certificate2 FindCertificateInStoreBySerialNumber(params string[] serials)
        {
            if (serials.Length == 0)
                return null;
            return FindCertificateInStoreCached(
                X509FindType.FindBySerialNumber,
                serials);
        }

        [CanBeNull]
        private X509Certificate2 FindCertificateInStoreCached(X509FindType findType, params string[] findValue)
        {
            // For serials "01" and "02" the key is "01,02"; the store search runs only inside the
            // delegate handed to the cache.
            return cachedCertificateRetriever.Get(findValue.JoinStrings(","), () => FindCertificateInStore(findType, findValue));
        }

        [CanBeNull]
        private static X509Certificate2 FindCertificateInStore(X509FindType findType, params string[] findValues)
        {
            X509Store store = null;
            try
            {
                store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);
                // Values are tried in order and the first match wins; the false argument makes
                // Find include expired or otherwise invalid certificates.
                foreach (var findValue in findValues)
                {
                    var findCollection = store.Certificates.Find(findType, findValue, false);
                    if (findCollection.Count > 0)
                        return findCollection[0];
                }
                return null;
            }
            finally
            {
                // The store is closed even when Open or Find throws.
                if (store != null)
                    store.Close();
            }
        }

        [NotNull]
        private readonly ICachedDataRetriever<string, X509Certificate2> cachedCertificateRetriever = new CachedDataRetriever<string, X509Certificate2>(() => false);
    }
}
