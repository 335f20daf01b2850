/*
 * Picks the encryption-certificate provider for a document circulation. It asks the type detector
 * for a concrete provider type, then looks that type up in a dictionary built from the injected
 * providers and keyed by their runtime type. The dictionary is built once, on the first lookup,
 * and reused after that. The detector and the registered providers must agree: if the detector
 * returns a type with no matching instance, the call throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LandaNex.Common.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Certificates
{
    public class EncryptionCertificatesProviderSelector : IEncryptionCertificatesProviderSelector
    {
        public EncryptionCertificatesProviderSelector(
            [NotNull] IEncryptionCertificatesProviderTypeDetector providerTypeDetector,
            [NotNull] IEncryptionCertificatesProvider[] encryptionCertificatesProviders)
        {
            this.providerTypeDetector = providerTypeDetector ?? throw new ArgumentNullException(nameof(providerTypeDetector));
            this.encryptionCertificatesProviders = encryptionCertificatesProviders ?? throw new ArgumentNullException(nameof(encryptionCertificatesProviders));
        }

        public IEncryptionCertificatesProvider SelectFor(IDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            var providerType = providerTypeDetector.DetectFor(dc);
            // Keys are exact GetType() values, so a provider only matches when its concrete class
            // equals the detected type, not a base class or an interface.
            var encryptionCertificatesProvider = Map.GetOrDefault(providerType);

            if (encryptionCertificatesProvider == null)
                throw new ArgumentException($"Не смогли найти подходящий сервис, предоставляющий сертификат для шифрования ДО '{dc.DCType}' с идентификатором '{dc.Id}'", nameof(dc));

            return encryptionCertificatesProvider;
        }

        private IDictionary<Type, IEncryptionCertificatesProvider> CreateMap()
        {
            // ToDictionary throws if two injected providers share a concrete type. This surfaces
            // on the first SelectFor call, not in the constructor.
            return encryptionCertificatesProviders.ToDictionary(x => x.GetType());
        }

        private IDictionary<Type, IEncryptionCertificatesProvider> Map
        {
            get
            {
                // The outer check skips the lock once the map exists. The inner check stops two
                // threads that both saw null from each building a map.
                if (map == null)
                    lock (lockObject)
                    {
                        if (map == null)
                            map = CreateMap();
                    }
                return map;
            }
        }

        private IDictionary<Type, IEncryptionCertificatesProvider> map;

        private readonly IEncryptionCertificatesProviderTypeDetector providerTypeDetector;
        private readonly IEncryptionCertificatesProvider[] encryptionCertificatesProviders;
        private readonly object lockObject = new object();
    }
}
