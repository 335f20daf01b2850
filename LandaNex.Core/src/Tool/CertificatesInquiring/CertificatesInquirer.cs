/*
 * Fetches encryption certificates from the API, either for a controlling unit or for an account's
 * admins, and stores them through the certificates cache. Each lookup wraps the API call in a
 * callback handed to the cache with a key, so running the request is left to the cache. The two
 * ICertificate methods reuse the cryptography methods and wrap each result in Data.Certificate, so
 * they share the same cache entries.
 */
using System;
using System.Linq;
using Kontur.LandaNex.Api.Client.V1.Common.POCOs;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.CertificatesInquiring
{
    public partial class CertificatesInquirer : ICertificatesInquirer
    {
        /// <summary>
        /// Both dependencies are required, and a null one throws ArgumentNullException at
        /// construction rather than on first use.
        /// </summary>
        public CertificatesInquirer([NotNull] ICertificatesCache certificatesCache, [NotNull] IKELiteApiClientFactory landaNexApiClientFactory)
        {
            this.certificatesCache = certificatesCache ?? throw new ArgumentNullException(nameof(certificatesCache));
            this.landaNexApiClientFactory = landaNexApiClientFactory ?? throw new ArgumentNullException(nameof(landaNexApiClientFactory));
        }

        public Certificate[] GetInspectionCryptographyCertificates(IAccount account, string subjectId)
        {
            Func<Certificate[]> inquireCertificates = () =>
                                                      {
                                                          // The API client is created for the given account
                                                          // inside the callback, so building it happens only
                                                          // as part of the inquiry.
                                                          var controllingUnit = landaNexApiClientFactory.CreateFor(account).V1.ControllingUnitsClient.Get(subjectId);
                                                          // A null or empty certificate list throws instead of
                                                          // producing an empty result, so this callback never
                                                          // returns an empty array.
                                                          if(controllingUnit.Certificates == null || !controllingUnit.Certificates.Any())
                                                              throw new ApplicationException("У контролирующего органа с кодом '" + subjectId + "' отсутствуют сертификаты для шифрования. Обратитесь в техподдержку.");
                                                          return controllingUnit.Certificates.Select(x => new Certificate(x.RawData)).ToArray();
                                                      };
            // The cache key is subjectId alone, not the account, so two accounts asking for the
            // same controlling unit share one entry.
            return certificatesCache.Get(subjectId, inquireCertificates);
        }

        public Certificate[] GetAdminCryptographyCertificates(IAccount account)
        {
            // Only certificates of type AdminEncrypt are kept from the "Encrypt" request. Unlike
            // the inspection lookup, a result with none of them is returned as an empty array, not
            // an error.
            Func<Certificate[]> inquireCertificates = () => landaNexApiClientFactory.CreateFor(account)
                                                                   .V1.CertificatesClient.GetCertificates(account.GetAccountKey(), "Encrypt")
                                                                   .Certificates
                                                                   .Where(x => x.Type == EncryptionCertificateType.AdminEncrypt)
                                                                   .Select(x => new Certificate(x.RawData))
                                                                   .ToArray();
            // Keyed by account.Id.ToNumericString(), so each account gets its own entry.
            return certificatesCache.Get(account.Id.ToNumericString(), inquireCertificates);
        }

        public ICertificate[] GetInspectionCertificates(IAccount account, string subjectId)
        {
            return GetInspectionCryptographyCertificates(account, subjectId).Select(x => new Data.Certificate(x)).Cast<ICertificate>().ToArray();
        }

        public ICertificate[] GetAdminCertificates(IAccount account)
        {
            return GetAdminCryptographyCertificates(account).Select(x => new Data.Certificate(x)).Cast<ICertificate>().ToArray();
        }

        private readonly ICertificatesCache certificatesCache;
        private readonly IKELiteApiClientFactory landaNexApiClientFactory;
    }
}
