/*
 * Caches certificate arrays by string key. Get delegates to the injected retriever and passes
 * along the inquiry callback the retriever can use to fetch certificates for a key. The
 * constructor is internal and rejects a null retriever.
 */
using System;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.CertificatesInquiring
{
    public class CertificatesCache : ICertificatesCache
    {
        internal CertificatesCache([NotNull] ICachedDataRetriever<string, Certificate[]> cachedDataRetriever)
        {
            if(cachedDataRetriever == null)
                throw new ArgumentNullException("cachedDataRetriever");
            this.cachedDataRetriever = cachedDataRetriever;
        }

        public Certificate[] Get(string key, Func<Certificate[]> inquireCertificates)
        {
            return cachedDataRetriever.Get(key, inquireCertificates);
        }

        [NotNull]
        private readonly ICachedDataRetriever<string, Certificate[]> cachedDataRetriever;
    }
}
