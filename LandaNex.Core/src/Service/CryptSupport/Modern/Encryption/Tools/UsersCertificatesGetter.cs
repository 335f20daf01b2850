/*
 * Fetches an account's encryption certificates from the API certificates client, asking for the
 * "Encrypt" purpose, and returns them keyed by thumbprint. The admin-and-group call stores the
 * unfiltered set in the injected memory cache, keyed per account, so repeat calls for the same
 * account reuse it. The group-only call always queries the service and keeps only certificates of
 * type Group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kontur.LandaNex.Api.Client.V1.Common.POCOs;
using LandaNex.Common.Tools.Caching;
using LandaNex.Common.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools
{
    public class UsersCertificatesGetter : IUsersCertificatesGetter
    {
        public UsersCertificatesGetter(
            [NotNull] IKELiteApiClientFactory apiClientFactory,
            [NotNull] IMemoryCache<UserCertificatesCacheKey, IDictionary<string, ICertificate>> cache)
        {
            this.apiClientFactory = apiClientFactory ?? throw new ArgumentNullException(nameof(apiClientFactory));
            this.cache = cache ?? throw new ArgumentNullException(nameof(cache));
        }

        [NotNull]
        public IDictionary<string, ICertificate> GetAdminAndGroupCertificatesFor([NotNull] IDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            var account = dc.GetAccount();
            // The fetch runs through GetOrAdd with a per-account key. No type filter is passed, so
            // every certificate returned for "Encrypt" ends up in the cached dictionary.
            return cache.GetOrAdd(new UserCertificatesCacheKey(account), () => GetCertificates(account));
        }

        /// <summary>
        /// Keeps only certificates of type Group. They are fetched from the service on each call
        /// and are not stored in the per-account cache.
        /// </summary>
        [NotNull]
        public IDictionary<string, ICertificate> GetGroupCertificatesFor([NotNull] IDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            var account = dc.GetAccount();

            return GetCertificates(account, x => x.Type == EncryptionCertificateType.Group);
        }

        [NotNull]
        private IDictionary<string, ICertificate> GetCertificates([NotNull] IAccount account, [CanBeNull] Func<EncryptionCertificateDto, bool> filter = null)
        {
            // A null filter keeps every certificate.
            var filterCore = filter ?? (x => true);
            var apiClient = CreateClientFor(account);
            // The account key and the "Encrypt" purpose define the request; each call makes one
            // service request.
            var result = apiClient.GetCertificates(account.GetAccountKey(), "Encrypt");
            // Each DTO's raw bytes are built into a certificate, and its Thumbprint becomes the
            // dictionary key.
            return result.Certificates
                         .Where(filterCore)
                         .Select(x => new Certificate(x.RawData))
                         .Cast<ICertificate>()
                         .ToDictionarySafely(x => x.Thumbprint);
        }

        [NotNull]
        private Kontur.LandaNex.Api.Client.V1.Certificates.ICertificatesClient CreateClientFor([NotNull] IAccount account)
        {
            // A new client is obtained from the factory for each fetch, scoped to the given
            // account.
            return apiClientFactory.CreateFor(account).V1.CertificatesClient;
        }

        [NotNull]
        private readonly IKELiteApiClientFactory apiClientFactory;
        [NotNull]
        private readonly IMemoryCache<UserCertificatesCacheKey, IDictionary<string, ICertificate>> cache;
    }
}
