/*
 * Resolves the signing certificate provider for a docflow. The detector maps the docflow to a
 * concrete provider type, which is looked up in a dictionary built from the injected providers and
 * keyed by their runtime types. The dictionary is built lazily on first use, under double-checked
 * locking, and then reused. If no injected provider has the returned type, an ArgumentException
 * names the docflow type and id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LandaNex.Common.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Certificates
{
    public class SigningCertificateProviderSelector : ISigningCertificateProviderSelector
    {
        public SigningCertificateProviderSelector([NotNull] ISigningCertificateProviderTypeDetector providerTypeDetector, [NotNull] ISigningCertificateProvider[] signingCertificateProviders)
        {
            this.providerTypeDetector = providerTypeDetector ?? throw new ArgumentNullException("providerTypeDetector");
            this.signingCertificateProviders = signingCertificateProviders ?? throw new ArgumentNullException("signingCertificateProviders");
        }

        public ISigningCertificateProvider SelectFor(IDC dc)
        {
            if (dc == null) throw new ArgumentNullException("dc");
            // Unknown docflow types throw inside the detector; a null here only means the provider
            // class was not injected.
            var certificateProvider = Map.GetOrDefault(providerTypeDetector.DetectFor(dc));
            if (certificateProvider == null)
                throw new ArgumentException(string.Format("Не смогли найти подходящий сервис, предоставляющий сертификат для подписи ДО '{0}' с идентификатором '{1}'", dc.DCType, dc.Id));
            return certificateProvider;
        }

        private IDictionary<Type, ISigningCertificateProvider> CreateMap()
        {
            // Duplicate runtime types make ToDictionary throw on first use, so each provider class
            // must be registered once.
            return signingCertificateProviders.ToDictionary(x => x.GetType());
        }

        /// <summary>
        /// The outer check avoids the lock after the map is built. The inner check keeps a thread
        /// that waited on the lock from building the map a second time.
        /// </summary>
        private IDictionary<Type, ISigningCertificateProvider> Map
        {
            get
            {
                if (map == null)
                {
                    lock (lockObject)
                    {
                        if (map == null) map = CreateMap();
                    }
                }
                return map;
            }
        }

        /// <summary>
        /// Null until first access; assigned only while holding lockObject.
        /// </summary>
        private IDictionary<Type, ISigningCertificateProvider> map;


        private readonly ISigningCertificateProviderTypeDetector providerTypeDetector;
        private readonly ISigningCertificateProvider[] signingCertificateProviders;
        private readonly object lockObject = new object();
    }
}
